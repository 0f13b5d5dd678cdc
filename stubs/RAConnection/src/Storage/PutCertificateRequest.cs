// Stand-in for the RAConnection CA client: Storage's PutCertificateRequest (a request's documents).
namespace RAConnection.Storage.PutCertificateRequest;

public class PutCertificateRequestReq
{
    public string? ReqId { get; set; }
    public string? CertType { get; set; }
    public string? CertProfile { get; set; }
    public string? PayParent { get; set; }
    public CertificateIdObject? OperatorCertificate { get; set; }
    public StorageFileObject? Protocol { get; set; }
    public List<StorageDocumentObject> AdditionalDocuments { get; set; } = new();
}
