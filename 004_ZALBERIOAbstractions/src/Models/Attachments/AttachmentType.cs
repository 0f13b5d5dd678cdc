namespace ZALBERIO.Abstractions.Models.Attachments;

/// <summary>
/// Members have no explicit values, so inserting one shifts the numbers of all members after it.
/// </summary>
public enum AttachmentType
{

    CONFIRMATION_OF_EMPLOYMENT,
    ACADEMIC_DIPLOMA,
    CERTIFICATE_ISSUANCE_AGREEMENT,
    EXTRACT_FROM_COMMERCIAL_REGISTER,
    OPTIONAL_ATTACHMENT,
    OPTIONAL_ATTACHMENTS_ZIP,
    REQUEST_PROTOCOL,
    REQUEST_AGREEMENT,
    CONSENT_OF_MPSV,
    REQUEST_REPLACEMENT_PROTOCOL,
    PROFORMA_INVOICE,
}
