// Stand-in for the RAConnection CA client: builders of the Storage requests.
using RAConnection.Storage.PutCertificateAgreement;
using RAConnection.Storage.PutCertificateRequest;

namespace RAConnection.Storage.Builders;

public class PutCertificateRequestReqBuilder
{
    private readonly PutCertificateRequestReq _req = new();

    public PutCertificateRequestReqBuilder SetReqId(string reqId) { _req.ReqId = reqId; return this; }
    public PutCertificateRequestReqBuilder SetCertType(string certType) { _req.CertType = certType; return this; }
    public PutCertificateRequestReqBuilder SetCertProfile(string certProfile) { _req.CertProfile = certProfile; return this; }
    public PutCertificateRequestReqBuilder SetPayParent(string payParent) { _req.PayParent = payParent; return this; }

    public PutCertificateRequestReqBuilder SetOperatorCertificate(string serialNumber, string authorityKeyId)
    {
        _req.OperatorCertificate = new CertificateIdObject { SerialNumber = serialNumber, AuthorityKeyId = authorityKeyId };
        return this;
    }

    public PutCertificateRequestReqBuilder SetProtocol(string data, StorageFileFormats format)
    {
        _req.Protocol = new StorageFileObject { Data = data, Format = format };
        return this;
    }

    public PutCertificateRequestReqBuilder SetAdditionalDocument(string type, string data, StorageFileFormats format, string? signatureData)
    {
        _req.AdditionalDocuments.Add(new StorageDocumentObject { Type = type, Data = data, Format = format, SignatureData = signatureData });
        return this;
    }

    public PutCertificateRequestReq Build() => _req;
}

public class PutCertAgreementReqBuilder
{
    private readonly PutCertAgreementReq _req = new();

    public PutCertAgreementReqBuilder SetReqId(string reqId) { _req.ReqId = reqId; return this; }
    public PutCertAgreementReqBuilder SetCertType(string certType) { _req.CertType = certType; return this; }

    public PutCertAgreementReqBuilder SetAgreement(string data, StorageFileFormats format)
    {
        _req.Agreement = new StorageFileObject { Data = data, Format = format };
        return this;
    }

    public PutCertAgreementReqBuilder SetApplicantCertificate(string serialNumber, string authorityKeyId)
    {
        _req.ApplicantCertificate = new CertificateIdObject { SerialNumber = serialNumber, AuthorityKeyId = authorityKeyId };
        return this;
    }

    public PutCertAgreementReqBuilder SetIssuedCertificate(string serialNumber, string authorityKeyId)
    {
        _req.IssuedCertificate = new CertificateIdObject { SerialNumber = serialNumber, AuthorityKeyId = authorityKeyId };
        return this;
    }

    public PutCertAgreementReqBuilder SetOperatorCertificate(string serialNumber, string authorityKeyId)
    {
        _req.OperatorCertificate = new CertificateIdObject { SerialNumber = serialNumber, AuthorityKeyId = authorityKeyId };
        return this;
    }

    public PutCertAgreementReqBuilder SetConsentOfMpsv(string data, StorageFileFormats format)
    {
        _req.ConsentOfMpsv = new StorageFileObject { Data = data, Format = format };
        return this;
    }

    public PutCertAgreementReqBuilder SetProtocol(string data, StorageFileFormats format)
    {
        _req.Protocol = new StorageFileObject { Data = data, Format = format };
        return this;
    }

    public PutCertAgreementReq Build() => _req;
}
