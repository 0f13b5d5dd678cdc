/*
 * Caches the most recently set operator card and user card in an IMemoryCache under two fixed
 * keys. SetCard picks the slot by comparing the card's reader name with the configured operator
 * reader name, and stores the card with the matching duration from InMemorySmartCardCacheOptions.
 * Writes and invalidations do nothing while the cache is disabled, whereas the two read properties
 * always query the memory cache.
 */
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.SmartCards;
using ZALBERIO.Abstractions.Services.SmartCards;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;

namespace ZALBERIO.Core.Services.SmartCards;

public class InMemorySmartCardCache : ISmartCardCache
{
    private readonly ILogger<InMemorySmartCardCache> _logger;
    private readonly IMemoryCache _memoryCache;
    private readonly IOptionsMonitor<InMemorySmartCardCacheOptions> _options;
    private readonly IOptionsMonitor<SecurityAndCertificatesOptions> _securityOptions;

    private const string USER_SMART_CARD_CACHE_KEY = "UserSmartCard";
    private const string OPERATOR_SMART_CARD_CACHE_KEY = "OperatorSmartCard";

    public InMemorySmartCardCache(
        ILogger<InMemorySmartCardCache> logger,
        IMemoryCache memoryCache,
        IOptionsMonitor<InMemorySmartCardCacheOptions> options,
        IOptionsMonitor<SecurityAndCertificatesOptions> securityOptions
    )
    {
        _logger = logger;
        _memoryCache = memoryCache;
        _options = options;
        _securityOptions = securityOptions;
    }

    /// <summary>
    /// Get&lt;SmartCard&gt; returns null when the entry was never set, was removed or has expired.
    /// </summary>
    public SmartCard? OperatorCard => _memoryCache.Get<SmartCard>(OPERATOR_SMART_CARD_CACHE_KEY);

    public SmartCard? UserCard => _memoryCache.Get<SmartCard>(USER_SMART_CARD_CACHE_KEY);

    public void InvalidateOperatorCard()
    {
        // Enabled is read through CurrentValue on every call, so a changed option takes effect on
        // the next call.
        if (_options.CurrentValue.Enabled is not true)
        {
            _logger.LogDebug("InMemorySmartCardCache is not enabled");
            return;
        }
        
        _logger.LogInformation("Invalidating operator card in cache.");

        _memoryCache.Remove(OPERATOR_SMART_CARD_CACHE_KEY);

        _logger.LogInformation("Operator card invalidated in cache.");
    }

    public void InvalidateUserCard()
    {
        if (_options.CurrentValue.Enabled is not true)
        {
            _logger.LogDebug("InMemorySmartCardCache is not enabled");
            return;
        }
        
        _logger.LogInformation("Invalidating user card in cache.");

        _memoryCache.Remove(USER_SMART_CARD_CACHE_KEY);

        _logger.LogInformation("User card invalidated in cache.");
    }

    public void SetCard(SmartCard card)
    {
        if (_options.CurrentValue.Enabled is not true)
        {
            _logger.LogDebug("InMemorySmartCardCache is not enabled");
            return;
        }
        
        _logger.LogInformation("Setting card into cache.");
        _logger.LogDebug("SmartCard: {SmartCard}", card);

        // Exact string equality; a card from any other reader goes into the user slot.
        bool isOperatorCard = card.ReaderName == _securityOptions.CurrentValue.OperatorReaderName;

        // Set with a TimeSpan expires the entry relative to now and replaces any card already in
        // that slot. With the default options, a user card lasts 10 minutes and an operator card 1
        // hour.
        _memoryCache.Set(
            isOperatorCard ? OPERATOR_SMART_CARD_CACHE_KEY : USER_SMART_CARD_CACHE_KEY,
            card,
            isOperatorCard ? _options.CurrentValue.OperatorSmartCardCacheDuration : _options.CurrentValue.UserSmartCardCacheDuration
        );

        _logger.LogInformation("Card set into cache.");
    }
}
