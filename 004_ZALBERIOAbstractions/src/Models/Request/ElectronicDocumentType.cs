/*
 * Kinds of electronic document, with Unspecified as the zero default.
 */
namespace ZALBERIO.Abstractions.Models.Request;

public enum ElectronicDocumentType
{
    Unspecified,
    RequestProtocol,
    RequestAgreement,
    ConfirmationOfEmployment,
}
