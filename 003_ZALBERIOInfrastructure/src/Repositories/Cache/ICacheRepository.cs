namespace ZALBERIO.Infrastructure.Repositories.Cache;

/// <summary>
/// Key/value cache whose entries can expire. The SetAsync overloads differ only in expiry: none, a
/// positive span, or a fixed point in time. Removal of expired entries is lazy and not guaranteed,
/// so GetAsync may still return a value after its time has passed. Because it returns only the
/// string, the caller cannot tell from the result whether the entry had expired. Code that needs
/// strict expiry has to keep its own timestamp inside the value.
/// </summary>
public interface ICacheRepository
{
    /// <summary>
    /// Asynchronously sets a new setting with the specified unique key
    /// and value.
    /// </summary>
    /// <param name="key">The unique key of the setting to set, uniquely identifies the setting.</param>
    /// <param name="value">The value of the global setting to set.</param>
    Task SetAsync(string key, string value);

    /// <summary>
    /// Asynchronously sets a new setting with the specified unique key
    /// and value. Item will be valid for the specified time period.
    /// </summary>
    /// <param name="key">The unique key of the setting to set, uniquely identifies the setting.</param>
    /// <param name="value">The value of the global setting to set.</param>
    /// <param name="validFor">Until the item will be valid. Must be a positive value.</param>
    /// <remarks>
    /// When <paramref name="validFor"/>, or the <c>validFor</c> evaluated and this point in time is reached, the item will be removed from repository at anytime after this point but not before. It will be probably removed during particular repository call.
    /// </remarks>
    Task SetAsync(string key, string value, TimeSpan validFor);

    /// <summary>
    /// Asynchronously sets a new setting with the specified unique key
    /// and value. Item will be valid up to the specified time.
    /// </summary>
    /// <param name="key">The unique key of the setting to set, uniquely identifies the setting.</param>
    /// <param name="value">The value of the global setting to set.</param>
    /// <param name="validUntil">Until what time the item will be valid.</param>
    /// <remarks>
    /// When the <paramref name="validUntil"/> point in time is reached (more precisely, when the point in <paramref name="validUntil"/> is evaluated and this point is reached), the item will be removed from repository at anytime after this point but not before. It will be probably removed during particular repository call.
    /// </remarks>
    Task SetAsync(string key, string value, DateTime validUntil);

    /// <summary>
    /// Asynchronously gets the value of the setting with the specified unique key.
    /// </summary>
    /// <param name="key">The unique key of the setting to get, uniquely identifies the setting.</param>
    /// <returns>The setting with the specified unique key.</returns>
    /// <remarks>
    /// It can still happen that this method returns setting that has already expired. In this case, backing repository proactively tries to remove this expired item, however, this is not guaranteed and can happen asynchronously (not immediately).
    /// </remarks>
    Task<string?> GetAsync(string key);

    /// <summary>
    /// Removes the item with the specified key from the cache.
    /// </summary>
    /// <param name="key">The unique key of the setting to remove, uniquely identifies the setting.</param>
    /// <returns>An awaitable task that completes after the item is removed.</returns>
    Task ClearAsync(string key);
}
