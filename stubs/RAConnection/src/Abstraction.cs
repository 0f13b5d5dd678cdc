// Stand-in for the RAConnection CA client: the connector interfaces.
using System.Security.Cryptography.X509Certificates;
using RAConnection.BICA.GetCertHolderData;
using RAConnection.BICA.GetDataForRa;
using RAConnection.BICA.GetDocument;
using RAConnection.BICA.GetMandateConfiguration;
using RAConnection.BICA.GetPayParents;
using RAConnection.BICA.GetProofOfPayment;
using RAConnection.BICA.GetProtocol;
using RAConnection.BICA.GetQSCD;
using RAConnection.BICA.GetRaOperatorInfo;
using RAConnection.CA.GetCert;
using RAConnection.CA.GetCert4Card;
using RAConnection.CA.GetProvCert;
using RAConnection.CA.GetReqId;
using RAConnection.CA.GetSaveReq;
using RAConnection.CA.PutRenReq;

using RAConnection.CA.RevokeCert;
using RAConnection.CA.TestCon;
using RAConnection.IdP.Identification;
using RAConnection.Storage.PutCertificateAgreement;
using RAConnection.Storage.PutCertificateRequest;

namespace RAConnection.Abstraction;

/// <summary>Signs the requests a connector sends in the operator's name.</summary>
public interface IOperatorSigner
{
    X509Certificate2 Certificate { get; }
    byte[] Sign(byte[] data);
}

/// <summary>What every connector has: where its server is, who signs and for which RA.</summary>
public interface IConnector
{
    string? ServerUrl { get; set; }
    IOperatorSigner? OperatorSigner { get; set; }
    int? RaCode { get; set; }
    AnswerFormatLanguages AnswerLanguage { get; set; }
}

/// <summary>The certification servers (SICA, QICA).</summary>
public interface DorteLorConnector : IConnector
{
    Task<GetReqIdResp> GetReqIdAsync();
    Task PutReqAsync(CA.PutReq.PutReqReq request);
    Task PutRenReqAsync(PutRenReqReq request);
    Task<GetCertResp> GetCertificateAsync(GetCertReqBody body);
    Task<GetProvCertResp> GetProvCertAsync();
    Task<GetCert4CardResp> GetCert4CardAsync(GetCert4CardReq request);
    Task RevokeCertAsync(RevokeCertReq request);
    Task CancelReqAsync(string reqId);
    Task<GetSaveReqResp> GetSaveReqAsync(string reqId);
    Task TestConAsync(TestConReq request);
}

/// <summary>The billing and information server.</summary>
public interface IBicaConnector : IConnector
{
    Task<GetQscdResp> GetQscdAsync();
    Task TestConAsync(CA.TestCon.TestConReq request);
    Task<QscdObject> GetQscdIdAsync(string pkcs10, string url);
    Task ControlOperatorAsync();
    Task<GetRaOperatorInfoResp> GetRaOperatorInfoAsync();
    Task<GetDataForRaResp> GetDataForRaAsync();
    Task<GetPayParentsResp> GetPayParentsAsync(GetPayParentsReq request);
    Task<GetCertHolderResp> GetCertHolderAsync(GetCertHolderReq request);
    Task<GetDocumentResp> GetDocumentAsync(string certType, string profile, string payParentId);
    Task<GetMandateConfigurationResp> GetMandateConfigurationsAsync();
    Task<GetProtocolResp> GetProtocolAsync(GetProtocolReq request);
    Task<GetProofOfPaymentResp> GetProofOfPaymentAsync(string reqId, BICA.ReqDb reqDb);
}

/// <summary>The identity provider.</summary>
public interface IIdPConnector : IConnector
{
    Task IdentifyApplicantAsync(IdentificationReq request);
}

/// <summary>The document storage.</summary>
public interface IStorageConnector : IConnector
{
    Task PutCertificateRequestAsync(PutCertificateRequestReq request);
    Task TestConAsync(CA.TestCon.TestConReq request);
    Task PutCertificateAgreementAsync(PutCertAgreementReq request);
}
