/*
 * Sets how long cache records stay valid: five days by default and one day for
 * provisional-certificate lookups.
 */
using System;

namespace ZALBERIO.Abstractions.Models.Configuration;

public class CommonCacheOptions
{
    public TimeSpan RecordValidityDuration { get; set; } = TimeSpan.FromDays(5);
    public TimeSpan GetProvCertRecordValidityDuration { get; set; } = TimeSpan.FromDays(1);
    
}
