// Stand-in for the RAConnection CA client: the caches a connector keeps signed requests and answers in.
namespace RAConnection.Abstraction.Cache;

/// <summary>Signed (PKCS#7) requests, so the operator does not sign the same request twice.</summary>
public interface IPkcs7Cache
{
    Task AddAsync(string key, byte[] pkcs7);
    void Clear(string key);
    void ClearAll();
    bool TryGet(string key, out byte[]? pkcs7);
    Task<(bool valueFound, byte[]? pkcs7)> TryGetAsync(string key);
}

/// <summary>Signed GetCert requests (Base64), per server, request, certificate and key.</summary>
public interface IGetCertCache
{
    Task AddToCacheAsync(string url, string pkcs7SignedData, string requestId, string certSN, string keyThumbHexStr);
    Task ClearCacheAsync();
    Task<string> TryGetFromCacheAsync(string url, string requestId, string certSN, string keyDigestHexStr);
    Task TryRemoveFromCacheAsync(string url, string requestId, string certSN, string keyDigestHexStr);
}

/// <summary>Signed GetReqId requests (Base64), per server.</summary>
public interface IGetReqIdCache
{
    Task AddToCacheAsync(string serverUrl, string pkcs7SignedData);
    Task<string> TryGetFromCacheAsync(string serverUrl);
    Task ClearCacheAsync();
}

/// <summary>GetProvCert answers (the issuer list), per server.</summary>
public interface IGetProvCertCache
{
    double RecordMaxAgeInDays { get; }
    Task AddToCacheAsync(string serverUrl, string getProvCertResp);
    Task<string> TryGetFromCacheAsync(string serverUrl);
    Task RemoveOldRecordsAsync();
    Task ClearCacheAsync();
}
