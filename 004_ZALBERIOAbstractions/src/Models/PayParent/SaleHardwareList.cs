/*
 * Read-only list of hardware offered for sale, which System.Text.Json can build through the marked
 * constructor.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.Json.Serialization;

namespace ZALBERIO.Abstractions.Models.PayParent;

public class SaleHardwareList : ReadOnlyCollection<Hardware>
{
    [JsonConstructor]
    public SaleHardwareList(IList<Hardware> list) : base(list)
    {
    }

    /// <summary>
    /// Gives an empty list.
    /// </summary>
    public SaleHardwareList() : base(new List<Hardware>())
    {
    }
}
