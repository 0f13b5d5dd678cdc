/*
 * Stores one global setting as a string Key, the primary key, and a nullable Value, both set by
 * the constructor.
 */
using System.ComponentModel.DataAnnotations;

namespace ZALBERIO.Infrastructure.Entities.GlobalSettings;

public class GlobalSettingsEntity
{
    public GlobalSettingsEntity(string key, string? value)
    {
        Key = key;
        Value = value;
    }

    [Key]
    public string Key { get; set; }

    public string? Value { get; set; }
}
