// Stand-in for the RAConnection CA client: PutReq (a new certificate request sent to the CA).
namespace RAConnection.CA.PutReq;

public class PutReqReq
{
    public PutReqBillingData? BillingData { get; set; }
    public PutReqCertProps? CertProps { get; set; }
    public KeyAndRequestDataObject? KeyAndRequestData { get; set; }
    public PutReqUserData? UserData { get; set; }
}

public class PutReqBillingData
{
    public string? PayParentId { get; set; }
    public BillingDataPaymentType PaymentType { get; set; }
    public string? Data4Bica { get; set; }
}

public enum BillingDataPaymentType
{
    IssuePayParent,
    IssueEmail,
    IssuePost
}

public enum DocProcessingTypes
{
    epodp,
    papir
}

public class DataForBillingObject
{
    public DocProcessingTypes DocProcessing { get; set; }
}

public class PutReqCertProps
{
    public string? CertChallengePassword { get; set; }
    public PutReqCertPropsSendCert CertSend { get; set; }
    public bool CertTransparency { get; set; }
    public bool CertPublication { get; set; }
    public string? CertType { get; set; }
    public bool? Mpsvik { get; set; }
    public Psd2Object? Psd2 { get; set; }
}

public class Psd2Object
{
    public string? NcaName { get; set; }
    public string? NcaId { get; set; }
    public List<string> Roles { get; set; } = new();
}

public enum PutReqCertPropsSendCert
{
    To_BICA,
    To_user,
    To_user_By_Email,
    Unknown
}

public class KeyAndRequestDataObject
{
    public string? CardNumber { get; set; }
    public string? Profile { get; set; }
    public QscdObject? QSCD { get; set; }
    public string ReqID { get; set; } = "";
    public PutReqRequestObject? Request { get; set; }
    public List<ReqIdInterconnectionObject>? ReqIDInterconnections { get; set; }
}

public class QscdObject
{
    public QscdValue Value { get; set; }
    public string? Id { get; set; }
}

public enum QscdValue
{
    without_qscd,
    with_sscd,
    with_qscd
}

public class PutReqRequestObject
{
    public string? RequestData { get; set; }
}

public class ReqIdInterconnectionObject
{
    public string? Role { get; set; }
    public string? PairReqId { get; set; }
    public string? CertType { get; set; }
}

public class PutReqUserData
{
    public string? TitleBefore { get; set; }
    public string? Name { get; set; }
    public string? Surname { get; set; }
    public string? TitleAfter { get; set; }
    public string? Sex { get; set; }
    public string? BirthNumber { get; set; }
    public string? BirthDate { get; set; }
    public string? Email { get; set; }
    public string? PhoneNumber { get; set; }
    public string? Language { get; set; }
    public AddressObject? Address { get; set; }
    public UserDocumentObject? Document { get; set; }
    public string? DocumentOther { get; set; }
    public CompanyObject? Company { get; set; }
}

public class AddressObject
{
    public string? Street { get; set; }
    public string? StreetNumber { get; set; }
    public string? City { get; set; }
    public string? ZipCode { get; set; }
    public string? Country { get; set; }
}

public class UserDocumentObject
{
    public string? Type { get; set; }
    public string? Number { get; set; }
    public string? Country { get; set; }
}

public class CompanyObject
{
    public string? Name { get; set; }
    public string? IC { get; set; }
    public string? Dic { get; set; }
    public AddressObject? Address { get; set; }
}
