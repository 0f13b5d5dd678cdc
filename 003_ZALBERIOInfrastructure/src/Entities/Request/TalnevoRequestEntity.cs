using System.ComponentModel.DataAnnotations;

namespace ZALBERIO.Infrastructure.Entities.Request;

/// <summary>
/// Root of a registration request. The applicant, organisation, PSD2 data, acting person,
/// attachments, hardware and CA requests all point back to it by RequestId.
/// </summary>
public class TalnevoRequestEntity
{
    /// <summary>
    /// A request is always created with its master CA request. Slave requests, attachments and
    /// hardware start as empty lists.
    /// </summary>
    public TalnevoRequestEntity(
        string commonName,
        int? certificateProfile,
        MasterCertificateRequestEntity masterRequest)
    {
        CommonName = commonName;
        CertificateProfile = certificateProfile;
        MasterRequest = masterRequest;
    }
    
    [Key]
    public int Id { get; set; }
    
    public int State { get; set; }
    
    public int ActualState { get; set; }
    
    public string? CommonName { get; set; }
    
    public string? PayParentId { get; set; }
    
    public string? PayParentName { get; set; }
    
    public string? PayParentJson { get; set; }

    public string? PayParentIdFromRequest { get; set; }

    public int? PaymentType { get; set; }

    public bool CopyEmailToCertificate { get; set; }

    public string? DortelorCardNumber { get; set; }

    public bool WebCertificateTransparency { get; set; }

    public string? AdditionalData { get; set; }

    public int? CertificateProfile { get; set; }

    public MasterCertificateRequestEntity? MasterRequest { get; set; }

    public List<SlaveCertificateRequestEntity> SlaveRequests { get; set; } = new();

    /// <summary>
    /// Attachments has no setter and AdditionalHardware has a private one, so callers change these
    /// lists in place rather than replacing them.
    /// </summary>
    public List<AttachmentEntity> Attachments { get; } = new List<AttachmentEntity>();

    public List<HardwareEntity> AdditionalHardware { get; private set; } = new();

    public bool RequestMpsv { get; set; }
    public bool? ActualRequestMpsv { get; set; }
    public bool OverrideIkMpsv { get; set; }

    public int? CertSendType { get; set; }
    
    public bool? PublishCertificate { get; set; }
    
    public string? RevocationPassword { get; set; }
    
    public string? Language { get; set; }
    
    public Psd2Entity? Psd2Data { get; set; }

    public string? RenewingCertificateSerialNumber { get; set; }
    public string? RenewingCertificateSerialNumber2 { get; set; }
    public string? RenewalSigningCertificateSerialNumber { get; set; }
    public DateTime? RenewalRequestAcceptanceTime { get; set; }

    public ActingOnBehalfPersonEntity? ActingOnBehalfPerson { get; set; }

    public OrganizationEntity? OrganizationBillingData { get; set; }

    public ApplicantEntity? Applicant { get; set; }

    public string? ErrorsJson { get; set; }
    /// <summary>
    /// Starts as "{}", an empty JSON object, on new instances, whereas ErrorsJson starts null.
    /// </summary>
    public string? EmailVerifications { get; set; } = "{}";

    /// <summary>
    /// Gets the mandate identifier.<br/>
    /// Contains either <see href="https://obcanskyprukaz.gov.cz/wp-content/uploads/uploads/ostatni/zpp/2022_07_27_Specifikace_XSD_schematu.pdf">mandate ID from external system</see> (starting with <c>|M:|AIFO_</c>) or <see href="test.opra.gov.cz/legalentity-register/mandates/view/AIS_GUID">RA's internal mandate ID (<c>AIS_GUID</c>)</see>.
    /// </summary>
    public string? MandateId { get; set; }

    /// <summary>
    /// Gets or sets the <see href="https://en.wikipedia.org/wiki/ISO_639-1">ISO two-letter code language</see> of the language which was used to generate and/or overlay the content used when generating the invoice.<br/>
    /// The exact values used here are below:
    /// <list type="bullet">
    /// <item><description>
    /// <c>cs_CZ</c> — Czech
    /// </description></item>
    /// <item><description>
    /// <c>en</c> — English
    /// </description></item>
    /// <item><description>
    /// <c>de</c> — German
    /// </description></item>
    /// </list>
    /// </summary>
    public string? DocumentationLanguageIsoTwoLetterCode { get; set; }

    public bool ShouldHaveProformaInvoice { get; set; }

    /// <summary>
    /// Being a uint, the counter cannot go negative. Incrementing past uint.MaxValue wraps to 0
    /// outside a checked context.
    /// </summary>
    public uint ProformaInvoiceRequestCounter { get; set; }

    public string? ProformaInvoicePrice { get; set; }

    // Parameterless constructor for EntityFramework Core
    TalnevoRequestEntity() { }
}
