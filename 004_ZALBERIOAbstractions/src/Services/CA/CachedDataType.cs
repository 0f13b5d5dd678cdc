namespace ZALBERIO.Abstractions.Services.CA;

/// <summary>
/// Passed together with a cache key to DorteLorService.ClearCache.
/// </summary>
public enum CachedDataType
{
    /// <summary>
    /// cacheKey - TalnevoCertificate.SerialNumber
    /// </summary>
    PayParents,
    PayParentCollection = PayParents
}
