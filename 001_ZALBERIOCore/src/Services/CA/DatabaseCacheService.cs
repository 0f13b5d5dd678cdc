/*
 * Stores CA-protocol responses in a database-backed key/value cache for four cache interfaces:
 * PKCS7 blobs, GetCert, GetReqId and GetProvCert responses. Every key is first rewritten by
 * PrefixKeyWithOpraCertSn. It prepends the operation name, the logged-in user's commercial
 * certificate serial number and the configured RA code, so entries of different users and RA codes
 * get different keys. Single reads and writes go through the ICacheRepository in Cache. Bulk
 * clears query the Cache table of TalnevoDbContext directly by operation prefix.
 */
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Guard;
using ZALBERIO.Infrastructure;
using ZALBERIO.Infrastructure.Repositories.Cache;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using RAConnection.Abstraction.Cache;
using System.Linq;

namespace ZALBERIO.Core.Services.CA;

public class DatabaseCacheService : IPkcs7Cache, IGetCertCache, IGetReqIdCache, IGetProvCertCache
{
    private readonly IAuthenticationStateProvider _authenticationStateProvider;
    private readonly ILogger<DatabaseCacheService> _logger;
    private readonly TalnevoDbContext _dbContext;
    private readonly IOptionsMonitor<CommonCacheOptions> _cacheOptions;
    private readonly TimeProvider _timeProvider;
    private readonly IOptionsMonitor<RaOptions> _raOptions;

    public DatabaseCacheService(
        IAuthenticationStateProvider authenticationStateProvider,
        ICacheRepository cache,
        ILogger<DatabaseCacheService> logger,
        TalnevoDbContext dbContext,
        IOptionsMonitor<CommonCacheOptions> cacheOptions,
        TimeProvider timeProvider,
        IOptionsMonitor<RaOptions> raOptions
    )
    {
        _authenticationStateProvider = authenticationStateProvider;
        _logger = logger;
        _dbContext = dbContext;
        _cacheOptions = cacheOptions;
        _timeProvider = timeProvider;
        _raOptions = raOptions;
        Cache = cache;
    }

    /// <summary>
    /// Exposes the GetProvCert lifetime as fractional days. For example, a configured duration of
    /// 12 hours yields 0.5, which AddToCacheAsync turns back into 12 hours with TimeSpan.FromDays.
    /// </summary>
    double IGetProvCertCache.RecordMaxAgeInDays => _cacheOptions.CurrentValue.GetProvCertRecordValidityDuration.TotalDays;

    public ICacheRepository Cache { get; }

    /// <summary>
    /// Read through CurrentValue on each access, so a changed RecordValidityDuration applies to the
    /// next PKCS7, GetCert or GetReqId write.
    /// </summary>
    private TimeSpan RecordValidity => _cacheOptions.CurrentValue.RecordValidityDuration;

    Task IPkcs7Cache.AddAsync(string key, byte[] pkcs7)
    {
        // Bytes are stored as Base64 text, so bytes 01 02 03 become "AQID". TryGetAsync reverses
        // this with Convert.FromBase64String.
        var base64Pkcs7 = Convert.ToBase64String(pkcs7);
        key = PrefixKeyWithOpraCertSn(key, "PKCS7", out bool safeToCache);
        // Without an authenticated user the key has no per-user prefix, so nothing is written and
        // an already completed task is returned.
        if (!safeToCache)
        {
            _logger.LogWarning("Caching PKCS7 is not safe for key {CacheKey}", key);
            return Task.CompletedTask;
        }

        return Cache.SetAsync(key, base64Pkcs7, RecordValidity);
    }

    void IPkcs7Cache.Clear(string key)
    {
        key = PrefixKeyWithOpraCertSn(key, "PKCS7");
        // This uses the overload that ignores safeToCache, so without a login the unprefixed key
        // is cleared. The caller blocks until the async clear finishes, and GetResult rethrows its
        // exception unwrapped.
        Task.Run(() => Cache.ClearAsync(key)).GetAwaiter().GetResult();
    }

    void IPkcs7Cache.ClearAll()
    {
    }

    bool IPkcs7Cache.TryGet(string key, out byte[]? pkcs7)
    {
        // Runs TryGetAsync on the thread pool and blocks for the tuple, then splits it into the
        // out value and the return flag.
        var result = Task.Run(() => ((IPkcs7Cache)this).TryGetAsync(key)).GetAwaiter().GetResult();
        (bool valueFound, pkcs7) = result;
        return valueFound;
    }

    Task<(bool valueFound, byte[]? pkcs7)> IPkcs7Cache.TryGetAsync(string key)
    {
        key = PrefixKeyWithOpraCertSn(key, "PKCS7", out bool safeToCache);
        if (!safeToCache)
        {
            _logger.LogWarning("Caching PKCS7 is not safe for key {CacheKey}, not even trying to retrieve value from cache...", key);
            return Task.FromResult<(bool valueFound, byte[]? pkcs7)>((false, null));
        }
        // The repository read is waited on here, so every task this method returns is already
        // completed. A null string means no entry and yields (false, null).
        string serializedResult = Cache.GetAsync(key).Result;

        if (serializedResult == null)
        {
            return Task.FromResult<(bool valueFound, byte[]? pkcs7)>((false, null));
        }

        byte[] result = Convert.FromBase64String(serializedResult);
        return Task.FromResult<(bool valueFound, byte[]? pkcs7)>((true, result));
    }

    Task IGetCertCache.AddToCacheAsync(string url, string pkcs7SignedData, string requestId, string certSN, string keyThumbHexStr)
    {
        // Key parts are joined with underscores. For example, url "u", requestId "7", certSN "42"
        // and thumbprint "ab" give "u_7_42_ab", which is then prefixed with "GetCert_".
        // TryGetFromCacheAsync and TryRemoveFromCacheAsync build the same string to reach this
        // entry.
        string item = $"{url}_{requestId}_{certSN}_{keyThumbHexStr}";
        item = PrefixKeyWithOpraCertSn(item, "GetCert");

        return Cache.SetAsync(item, pkcs7SignedData, RecordValidity);
    }

    async Task IGetCertCache.ClearCacheAsync()
    {
        _logger.LogWarning("Clearing cache for GetCert");

        // Matches rows of every user and RA code by the "GetCert_" prefix. Each row is loaded and
        // marked deleted, and SaveChangesAsync returns the deleted count that is logged.
        foreach (var entity in _dbContext.Cache.Where(x => x.Id.StartsWith("GetCert_")))
        {
            _dbContext.Cache.Remove(entity);
        }

        var affectedRows = await _dbContext.SaveChangesAsync();
        _logger.LogWarning("Cleared {AffectedRows} items from cache for GetCert", affectedRows);
    }

    Task<string> IGetCertCache.TryGetFromCacheAsync(string url, string requestId, string certSN, string keyDigestHexStr)
    {
        string item = $"{url}_{requestId}_{certSN}_{keyDigestHexStr}";
        item = PrefixKeyWithOpraCertSn(item, "GetCert");

        return Cache.GetAsync(item);
    }

    Task IGetCertCache.TryRemoveFromCacheAsync(string url, string requestId, string certSN, string keyDigestHexStr)
    {
        string item = $"{url}_{requestId}_{certSN}_{keyDigestHexStr}";
        item = PrefixKeyWithOpraCertSn(item, "GetCert");

        return Cache.ClearAsync(item);
    }

    Task IGetReqIdCache.AddToCacheAsync(string serverUrl, string pkcs7SignedData)
    {
        serverUrl = PrefixKeyWithOpraCertSn(serverUrl, "GetReqId");

        return Cache.SetAsync(serverUrl, pkcs7SignedData, RecordValidity);
    }

    Task<string> IGetReqIdCache.TryGetFromCacheAsync(string serverUrl)
    {
        serverUrl = PrefixKeyWithOpraCertSn(serverUrl, "GetReqId");

        return Cache.GetAsync(serverUrl);
    }

    async Task IGetReqIdCache.ClearCacheAsync()
    {
        _logger.LogWarning("Clearing cache for GetReqId");

        foreach (var entity in _dbContext.Cache.Where(x => x.Id.StartsWith("GetReqId_")))
        {
            _dbContext.Cache.Remove(entity);
        }

        var affectedRows = await _dbContext.SaveChangesAsync();
        _logger.LogWarning("Cleared {AffectedRows} items from cache for GetReqId", affectedRows);
    }

    async Task IGetProvCertCache.AddToCacheAsync(string serverUrl, string getProvCertResp)
    {
        serverUrl = PrefixKeyWithOpraCertSn(serverUrl, "GetProvCert");

        // The lifetime comes from RecordMaxAgeInDays rather than RecordValidity, so these entries
        // have their own expiry setting.
        await Cache.SetAsync(serverUrl, getProvCertResp, TimeSpan.FromDays(((IGetProvCertCache)this).RecordMaxAgeInDays));
    }

    async Task<string> IGetProvCertCache.TryGetFromCacheAsync(string serverUrl)
    {
        serverUrl = PrefixKeyWithOpraCertSn(serverUrl, "GetProvCert");

        return await Cache.GetAsync(serverUrl);
    }

    async Task IGetProvCertCache.RemoveOldRecordsAsync()
    {
        // Removes every GetProvCert entry, whatever its age, by delegating to ClearCacheAsync.
        await ((IGetProvCertCache)this).ClearCacheAsync();
    }

    async Task IGetProvCertCache.ClearCacheAsync()
    {
        _logger.LogWarning("Clearing cache for GetProvCert");
        foreach (var entity in _dbContext.Cache.Where(x => x.Id.StartsWith("GetProvCert_")))
        {
            _dbContext.Cache.Remove(entity);
        }

        var affectedRows = await _dbContext.SaveChangesAsync();
        _logger.LogWarning("Cleared {AffectedRows} items from cache for GetProvCert", affectedRows);
    }

    private string PrefixKeyWithOpraCertSn(string key, string operation)
    {
        return PrefixKeyWithOpraCertSn(key, operation, out bool _);
    }

    /// <summary>
    /// The authentication state is read on every call, so the prefix follows the current login. For
    /// example, operation "GetReqId", serial 12345, CodeRa "R1" and key "srv" give
    /// "GetReqId_12345_R1_srv". A null or unauthenticated state leaves the key unchanged and sets
    /// safeToCache to false.
    /// </summary>
    private string PrefixKeyWithOpraCertSn(string key, string operation, out bool safeToCache)
    {
        var authState = _authenticationStateProvider.GetAuthenticationState();
        if (authState is not null && authState.IsAuthenticated)
        {
            safeToCache = true;
            key = $"{operation}_{authState.CertificatePair.CommercialCertificate.SerialNumberDec}_{_raOptions.CurrentValue.CodeRa}_{key}";
        }
        else
        {
            safeToCache = false;
        }

        return key;
    }

    public async Task ClearIfnecessaryAsync()
    {
        if (_dbContext.Database.GetPendingMigrations().Any())
        {
            //skip removal to prevent migration issues
            _logger.LogWarning("Pending migration found. Skipping cache clear for PKCS7 for error prevention");
            return;
        }

        // Expiry is compared against the TimeProvider's local wall-clock time. ExecuteDeleteAsync
        // issues one DELETE without loading rows. Rows with no ValidUntil are kept, and
        // GetProvCert rows are left to their own clear methods.
        DateTime now = _timeProvider.GetLocalNow().LocalDateTime;
        await _dbContext.Cache
            .Where(x =>
                !x.Id.StartsWith("GetProvCert_")
                && x.ValidUntil != null
                && x.ValidUntil < now
            ).ExecuteDeleteAsync();
    }
}
