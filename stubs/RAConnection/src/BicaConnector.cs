// Stand-in for the RAConnection CA client: the connector of the billing and information server (BICA).
using Microsoft.Extensions.Logging;
using RAConnection.Abstraction;
using RAConnection.Abstraction.Cache;
using RAConnection.BICA;
using RAConnection.BICA.GetCertHolderData;
using RAConnection.BICA.GetDataForRa;
using RAConnection.BICA.GetDocument;
using RAConnection.BICA.GetMandateConfiguration;
using RAConnection.BICA.GetPayParents;
using RAConnection.BICA.GetProofOfPayment;
using RAConnection.BICA.GetProtocol;
using RAConnection.BICA.GetQSCD;
using RAConnection.BICA.GetRaOperatorInfo;

namespace RAConnection;

public class BicaConnector : ConnectorBase, IBicaConnector
{
    /// <summary>BICA's answers are asked afresh each time, so the signed-request cache stays unused.</summary>
    public BicaConnector(ILoggerFactory loggerFactory, string clientName, HttpClient httpClient, IPkcs7Cache pkcs7Cache)
        : base(loggerFactory, clientName, httpClient)
    {
    }

    public Task<GetQscdResp> GetQscdAsync() => CallAsync<GetQscdResp>("GetQscd", null);

    public Task TestConAsync(CA.TestCon.TestConReq request) => CallAsync("TestCon", request, signed: false);

    /// <summary>Asks the QSCD service at url which device holds the request's key; null when none does.</summary>
    public Task<QscdObject> GetQscdIdAsync(string pkcs10, string url) => SendAsync<QscdObject>(Message("GetQscdId", pkcs10, true), url);

    /// <summary>Fails unless the signing operator is an operator of the RA code.</summary>
    public Task ControlOperatorAsync()
    {
        CheckOperatorSignerAndRaCode();
        return CallAsync("ControlOperator", null);
    }

    public Task<GetRaOperatorInfoResp> GetRaOperatorInfoAsync() => CallAsync<GetRaOperatorInfoResp>("GetRaOperatorInfo", null);

    public Task<GetDataForRaResp> GetDataForRaAsync()
    {
        CheckOperatorSignerAndRaCode();
        return CallAsync<GetDataForRaResp>("GetDataForRa", null);
    }

    public Task<GetPayParentsResp> GetPayParentsAsync(GetPayParentsReq request) => CallAsync<GetPayParentsResp>("GetPayParents", request);

    public Task<GetCertHolderResp> GetCertHolderAsync(GetCertHolderReq request) => CallAsync<GetCertHolderResp>("GetCertHolder", request);

    public Task<GetDocumentResp> GetDocumentAsync(string certType, string profile, string payParentId)
        => CallAsync<GetDocumentResp>("GetDocument", new[] { certType, profile, payParentId });

    public Task<GetMandateConfigurationResp> GetMandateConfigurationsAsync() => CallAsync<GetMandateConfigurationResp>("GetMandateConfiguration", null);

    public Task<GetProtocolResp> GetProtocolAsync(GetProtocolReq request) => CallAsync<GetProtocolResp>("GetProtocol", request);

    public Task<GetProofOfPaymentResp> GetProofOfPaymentAsync(string reqId, ReqDb reqDb)
        => CallAsync<GetProofOfPaymentResp>("GetProofOfPayment", new[] { reqId, reqDb.ToString() });
}
