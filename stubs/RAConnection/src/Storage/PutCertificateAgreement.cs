// Stand-in for the RAConnection CA client: Storage's PutCertificateAgreement (the signed agreement of an issued certificate).
namespace RAConnection.Storage.PutCertificateAgreement;

public class PutCertAgreementReq
{
    public string? ReqId { get; set; }
    public string? CertType { get; set; }
    public StorageFileObject? Agreement { get; set; }
    public CertificateIdObject? ApplicantCertificate { get; set; }
    public CertificateIdObject? IssuedCertificate { get; set; }
    public CertificateIdObject? OperatorCertificate { get; set; }
    public StorageFileObject? ConsentOfMpsv { get; set; }
    public StorageFileObject? Protocol { get; set; }
}
