/*
 * Adds a name to a card number and reader name; converts implicitly to SmartCardInfo without the
 * name, and null to null.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZALBERIO.Abstractions.Models.SmartCards;

public record NamedSmartCard(string Name, string CardNumber, string ReaderName)
{
    [return: NotNullIfNotNull("card")]
    public static implicit operator SmartCardInfo?(NamedSmartCard? card)
    {
        return card is null ? null : new SmartCardInfo(card.CardNumber, card.ReaderName);
    }
}
