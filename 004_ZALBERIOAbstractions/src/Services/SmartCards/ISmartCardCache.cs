/*
 * Caches an operator card and a user card, stored through SetCard and invalidated separately for
 * each slot.
 */
using ZALBERIO.Abstractions.Models.SmartCards;

namespace ZALBERIO.Abstractions.Services.SmartCards;

public interface ISmartCardCache
{
    SmartCard OperatorCard { get; }
    SmartCard UserCard { get; }
    void SetCard(SmartCard card);
    void InvalidateOperatorCard();
    void InvalidateUserCard();
}
