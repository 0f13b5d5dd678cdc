using ZALBERIO.Abstractions.Models.SmartCards;
using ValleTra.Abstractions;

namespace ZALBERIO.Abstractions.UI;

public interface ISmartCardRequestingService
{
    /// <summary>
    ///     Waits for the correct smart card in the provided reader, then connects to it and returns containing object
    /// </summary>
    /// <param name="readerName">Reader to check.</param>
    /// <param name="waitDialogContainer">WaitDialogContainer reference which to work with</param>
    /// <returns>Smart card connected.</returns>
    Task<NamedSmartCard> RequestCardInReaderAsync(string readerName, WaitDialogContainer waitDialogContainer, string cardNumber = null, string waitDialogMessage = null, string promptDialogTitle = null, StyleableString[] insertCardMessage = null);

    /// <inheritdoc cref="RequestCardInReaderAsync"/>
    Task<NamedSmartCard> RequestNewOperatorCardInReaderAsync(string newCardNumber, WaitDialogContainer wdc);

    /// <inheritdoc cref="RequestCardInReaderAsync"/>
    Task<NamedSmartCard> RequestOldOperatorCardInReaderAsync(string oldCardNumber, WaitDialogContainer wdc);
}
