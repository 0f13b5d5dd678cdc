// Stand-in for the RAConnection CA client: the connector of the certification servers (SICA, QICA).
using Microsoft.Extensions.Logging;
using RAConnection.Abstraction;
using RAConnection.Abstraction.Cache;
using RAConnection.CA.GetCert;
using RAConnection.CA.GetCert4Card;
using RAConnection.CA.GetProvCert;
using RAConnection.CA.GetReqId;
using RAConnection.CA.GetSaveReq;
using RAConnection.CA.PutRenReq;
using RAConnection.CA.PutReq;
using RAConnection.CA.RevokeCert;
using RAConnection.CA.TestCon;

namespace RAConnection;

/// <summary>
/// The signed GetReqId and GetCert requests are kept in their caches (so the operator signs them
/// once), the issuer list (GetProvCert) in its cache.
/// </summary>
public class CaConnector : ConnectorBase, DorteLorConnector
{
    private readonly IGetReqIdCache _getReqIdCache;
    private readonly IGetCertCache _getCertCache;
    private readonly IGetProvCertCache _getProvCertCache;

    public CaConnector(HttpClient httpClient, ILoggerFactory loggerFactory, string clientName,
        IGetReqIdCache getReqIdCache, IGetCertCache getCertCache, IGetProvCertCache getProvCertCache)
        : base(loggerFactory, clientName, httpClient)
    {
        _getReqIdCache = getReqIdCache;
        _getCertCache = getCertCache;
        _getProvCertCache = getProvCertCache;
    }

    public async Task<GetReqIdResp> GetReqIdAsync()
    {
        CheckServerUrl();
        CheckOperatorSignerAndRaCode();
        string? cached = await _getReqIdCache.TryGetFromCacheAsync(ServerUrl!);
        byte[] message = string.IsNullOrEmpty(cached) ? Message("GetReqId", null, true) : Convert.FromBase64String(cached);
        if (string.IsNullOrEmpty(cached))
            await _getReqIdCache.AddToCacheAsync(ServerUrl!, Convert.ToBase64String(message));
        return await SendAsync<GetReqIdResp>(message);
    }

    public Task PutReqAsync(PutReqReq request)
    {
        CheckOperatorSignerAndRaCode();
        return CallAsync("PutReq", request);
    }

    public Task PutRenReqAsync(PutRenReqReq request)
    {
        CheckOperatorSignerAndRaCode();
        return CallAsync("PutRenReq", request);
    }

    public async Task<GetCertResp> GetCertificateAsync(GetCertReqBody body)
    {
        CheckServerUrl();
        CheckOperatorSignerAndRaCode();
        string reqId = body.ReqID ?? "", certSn = body.CertSN ?? "", key = OperatorSigner!.Certificate.Thumbprint;
        string? cached = await _getCertCache.TryGetFromCacheAsync(ServerUrl!, reqId, certSn, key);
        byte[] message = string.IsNullOrEmpty(cached) ? Message("GetCert", body, true) : Convert.FromBase64String(cached);
        if (string.IsNullOrEmpty(cached))
            await _getCertCache.AddToCacheAsync(ServerUrl!, Convert.ToBase64String(message), reqId, certSn, key);
        return await SendAsync<GetCertResp>(message);
    }

    public async Task<GetProvCertResp> GetProvCertAsync()
    {
        CheckServerUrl();
        string? cached = await _getProvCertCache.TryGetFromCacheAsync(ServerUrl!);
        if (!string.IsNullOrEmpty(cached))
            return System.Text.Json.JsonSerializer.Deserialize<GetProvCertResp>(cached, Server.Json.Options)!;
        var resp = await CallAsync<GetProvCertResp>("GetProvCert", null, signed: false);
        await _getProvCertCache.AddToCacheAsync(ServerUrl!, System.Text.Json.JsonSerializer.Serialize(resp, Server.Json.Options));
        return resp;
    }

    public Task<GetCert4CardResp> GetCert4CardAsync(GetCert4CardReq request)
    {
        CheckOperatorSignerAndRaCode();
        return CallAsync<GetCert4CardResp>("GetCert4Card", request);
    }

    public Task RevokeCertAsync(RevokeCertReq request)
    {
        CheckOperatorSignerAndRaCode();
        return CallAsync("RevokeCert", request);
    }

    public Task CancelReqAsync(string reqId)
    {
        CheckOperatorSignerAndRaCode();
        return CallAsync("CancelReq", reqId);
    }

    public Task<GetSaveReqResp> GetSaveReqAsync(string reqId)
    {
        CheckOperatorSignerAndRaCode();
        return CallAsync<GetSaveReqResp>("GetSaveReq", reqId);
    }

    /// <summary>Fails when the server's folder cannot be reached.</summary>
    public Task TestConAsync(TestConReq request) => CallAsync("TestCon", request, signed: false);
}
