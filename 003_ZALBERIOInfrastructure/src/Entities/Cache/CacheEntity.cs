using System.ComponentModel.DataAnnotations;

namespace ZALBERIO.Infrastructure.Entities.Cache;

public class CacheEntity
{
    // Parameterless constructor for EntityFramework Core
    private CacheEntity() { }

    /// <summary>
    /// Id is the primary key, so each key holds at most one entry. Value is non-null on this path,
    /// although the property itself accepts null.
    /// </summary>
    public CacheEntity(string id, string value, DateTime? validUntil = null)
    {
        Id = id;
        Value = value;
        ValidUntil = validUntil;
    }

    /// <summary>
    /// Gets the unique item key.
    /// </summary>
    [Key]
    public string Id { get; set; }

    /// <summary>
    /// Gets the item content.
    /// </summary>
    public string? Value { get; set; }

    /// <summary>
    /// Get or sets the time until which the cache item will be valid. If null, the item will be valid indefinitely.
    /// </summary>
    /// <remarks>
    /// It is possible that an item will not be removed from the repository (immediately) after its validity expires.
    /// </remarks>
    public DateTime? ValidUntil { get; set; }
}
