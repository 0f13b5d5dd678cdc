/*
 * Describes one hardware item offered for sale: its price, stock count and the item ids available.
 * The constructor rejects blank text and null price or id list, and the properties cannot be
 * changed afterwards.
 */
using ZALBERIO.Guard;
using System.Collections.Generic;
using System.Diagnostics;

namespace ZALBERIO.Abstractions.Models.PayParent;

/// <summary>
/// Shows the item in the debugger as, for example, "{ Card reader, 3 in stock }".
/// </summary>
[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public sealed class Hardware
{
    /// <summary>
    /// stockCount is not checked, so zero or negative values are accepted.
    /// </summary>
    public Hardware(
        string name,
        string description,
        bool isCard,
        bool requiredItemId,
        PriceInfo price,
        int stockCount,
        List<string> availableIds)
    {
        ThrowHelper.ThrowIfStringIsNullOrWhitespace(name, nameof(name));
        ThrowHelper.ThrowIfStringIsNullOrWhitespace(description, nameof(description));
        ThrowHelper.ThrowIfNull(price, nameof(price));
        ThrowHelper.ThrowIfNull(availableIds, nameof(availableIds));

        Name = name;
        Description = description;
        IsCard = isCard;
        RequiredItemId = requiredItemId;
        Price = price;
        StockCount = stockCount;
        // The list is stored as passed in, so later changes the caller makes to it are visible
        // through AvailableIds.
        AvailableIds = availableIds;
    }

    public string Name { get; }
    public string Description { get; }
    public bool IsCard { get; }
    public bool RequiredItemId { get; }
    public PriceInfo Price { get; }
    public int StockCount { get; }
    public List<string> AvailableIds { get; }

    private string GetDebuggerDisplay()
    {
        return $"{{ {Description}, {StockCount} in stock }}";
    }
}
