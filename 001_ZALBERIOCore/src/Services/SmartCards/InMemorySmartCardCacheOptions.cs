namespace ZALBERIO.Core.Services.SmartCards;

/// <summary>
/// Read through IOptionsMonitor on every call, so changes apply to the next cache operation. Both
/// durations must be positive.
/// </summary>
public class InMemorySmartCardCacheOptions
{
    /// <summary>
    ///     Indicates whether the in-memory smart card cache is enabled.
    /// </summary>
    public bool Enabled { get; set; } = false;
    
    /// <summary>
    ///     The duration to keep the user/subscriber smart card cached. Default is 10 minutes.
    /// </summary>
    public TimeSpan UserSmartCardCacheDuration { get; set; } = TimeSpan.FromMinutes(10);
    
    /// <summary>
    ///     The duration to keep the operator smart card cached. Default is 1 hour.
    /// </summary>
    public TimeSpan OperatorSmartCardCacheDuration { get; set; } = TimeSpan.FromHours(1);
}
