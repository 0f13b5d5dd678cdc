/*
 * Obtains a smart card from a named reader by reading it and then repeating an OK/Cancel prompt
 * until a card is present and, when a card number is given, matches that number. A
 * WaitDialogContainer passed in by the caller carries one wait dialog across all the calls. Each
 * method creates that dialog only if it is absent and reopens it before reading a card. The two
 * operator methods build a localized message with some parts in bold and delegate to
 * RequestCardInReaderAsync on the provider's operator reader. They return the card, or null if the
 * user cancels.
 */
using ZALBERIO.Abstractions.Services.SmartCards;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Guard;
using ValleTra.Abstractions;
using ValleTra.Abstractions.Dialogs;
using ZALBERIO;

namespace ZALBERIO.Abstractions.Models.SmartCards;

/// <summary>
/// Works through two collaborators: the dialog manager for the wait dialog and the prompts, and the
/// card provider for reading a card by reader name.
/// </summary>
public class SmartCardRequestor : ISmartCardRequestingService
{
    private readonly ITalnevoDialogManager _dialogManager;
    private readonly ISmartCardProvider _cardProvider;

    public SmartCardRequestor(ITalnevoDialogManager dialogManager, ISmartCardProvider cardProvider)
    {
        _dialogManager = dialogManager;
        _cardProvider = cardProvider;
    }

    /// <summary>
    /// Returns as soon as a read of readerName gives a matching card. Otherwise it prompts, rereads
    /// after each OK, and returns null the first time the user picks Cancel. A null or empty
    /// cardNumber accepts any card. A null or empty readerName throws before any dialog is shown.
    /// </summary>
    public async Task<NamedSmartCard?> RequestCardInReaderAsync(string readerName, WaitDialogContainer wdc, string? cardNumber = null, string? waitDialogMessage = null, string? promptDialogTitle = null, StyleableString[]? insertCardMessage = null)
    {
        ThrowHelper.ThrowIfNullOrEmpty(readerName);

        // ??= keeps a dialog the caller already put in wdc, so nested calls share one wait dialog
        // instead of each opening its own.
        wdc.Dialog ??= await _dialogManager.ShowDisposableWaitDialogAsync(x =>
        {
            x.Title = SR.Get("PleaseWait");
            x.Message = waitDialogMessage ?? SR.Get("SmartCardRequestor_RequestCardInReaderAsync_LoadingSmartCards");
        });
        // Runs before every card read, so the wait dialog is back up if an earlier step closed it.
        await wdc.ReopenIfClosedAsync();

        var card = await _cardProvider.GetNamedCardAsync(readerName);
        // Local function that captures cardNumber, so rereads in the loop compare against the
        // space-stripped value assigned below; == is an exact, case-sensitive comparison.
        bool RightCard(NamedSmartCard card)
        {
            // any card is accepted
            if (cardNumber.IsNullOrEmpty())
            {
                return true;
            }
            // got correct card
            if (card.CardNumber == cardNumber)
            {
                return true;
            }
            // plug in wrong card
            return false;
        }
        bool cardValid = false;
        if (card != null)
        {
            cardValid = RightCard(card);
        }

        if (card != null && cardValid)
        {
            return card;
        }

        // Display form with a leading space so it fits between message parts. A number that
        // already contains a space, such as "1234 5678", is shown as " 1234 5678"; any other
        // number is formatted by SpaceOut. The value used for matching then loses its spaces,
        // becoming "12345678".
        string cardNumberStr = "";
        if (!cardNumber.IsNullOrEmpty())
        {
            cardNumberStr = " " + (cardNumber.Contains(' ') ? cardNumber : cardNumber.SpaceOut());
            cardNumber = cardNumber.Replace(" ", "");
        }

        // A wrong card leaves cardValid false, so the prompt repeats until a present, matching
        // card is read.
        while (card == null || !cardValid)
        {
            // A caller-supplied insertCardMessage replaces the default text entirely, so the bold
            // card number and reader name appear only when none is passed.
            if (!await _dialogManager.ShowQuestionDialogAsync
            (
                promptDialogTitle ?? SR.Get("SmartCardRequestor_RequestCardInReaderAsync_InsertCards"),
                SR.Get("OK"),
                SR.Get("Cancel"),
                insertCardMessage ?? [SR.Get("SmartCardRequestor_RequestCardInReaderAsync_InsertCard_part1")!, new StyleableString(cardNumberStr, StyleableString.FontWeight.Bold), SR.Get("SmartCardRequestor_RequestCardInReaderAsync_InsertCard_part2")!, "\"", new StyleableString(readerName, StyleableString.FontWeight.Bold), "\"", SR.Get("SmartCardRequestor_RequestCardInReaderAsync_InsertCard_part3")!, new StyleableString(SR.Get("OK")!, StyleableString.FontWeight.Bold)]
            ))
            {
                return null;
            }

            await wdc.ReopenIfClosedAsync();
            card = await _cardProvider.GetNamedCardAsync(readerName);
            // A read with no card leaves cardValid unchanged, but card == null alone keeps the
            // loop going.
            if (card != null)
            {
                cardValid = RightCard(card);
            }
        }

        return card;
    }
    /// <summary>
    /// Shows the wait dialog first so the nested RequestCardInReaderAsync call reuses it, and
    /// reopens it afterwards so the caller carries on under it. The number in the message is
    /// formatted the same way as in the inner method: kept as is if it contains a space, otherwise
    /// passed through SpaceOut.
    /// </summary>
    public async Task<NamedSmartCard?> RequestNewOperatorCardInReaderAsync(string newCardNumber, WaitDialogContainer wdc)
    {
        wdc.Dialog ??= await _dialogManager.ShowDisposableWaitDialogAsync(x =>
        {
            x.Title = SR.Get("PleaseWait");
            x.Message = SR.Get("SmartCardRequestor_RequestCardInReaderAsync_LoadingSmartCards");
        });
        await wdc.ReopenIfClosedAsync();
        string newCardNumberStr = newCardNumber.Contains(' ') ? newCardNumber : newCardNumber.SpaceOut();

        var card = await RequestCardInReaderAsync(_cardProvider.OperatorReaderName, wdc, newCardNumber, promptDialogTitle: SR.Get("SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard"), insertCardMessage: [SR.Get("SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard_part1")!, new StyleableString(SR.Get("SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard_New")!, StyleableString.FontWeight.Bold), SR.Get("SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard_part2")!, new StyleableString(newCardNumberStr, StyleableString.FontWeight.Bold), SR.Get("SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard_part3")!, new StyleableString(SR.Get("SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard_Pin")!, StyleableString.FontWeight.Bold), SR.Get("SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard_part4")!, new StyleableString(SR.Get("OK")!, StyleableString.FontWeight.Bold), SR.Get("Dot")!]);
        await wdc.ReopenIfClosedAsync();
        return card;
    }

    /// <summary>
    /// Same flow as the new-card variant with old-card wording; the message ends with a literal "."
    /// rather than the localized Dot entry.
    /// </summary>
    public async Task<NamedSmartCard?> RequestOldOperatorCardInReaderAsync(string oldCardNumber, WaitDialogContainer wdc)
    {
        wdc.Dialog ??= await _dialogManager.ShowDisposableWaitDialogAsync(x =>
        {
            x.Title = SR.Get("PleaseWait");
            x.Message = SR.Get("SmartCardRequestor_RequestCardInReaderAsync_LoadingSmartCards");
        });
        await wdc.ReopenIfClosedAsync();
        string oldCardNumberStr = oldCardNumber.Contains(' ') ? oldCardNumber : oldCardNumber.SpaceOut();

        var card = await RequestCardInReaderAsync(_cardProvider.OperatorReaderName, wdc, oldCardNumber, promptDialogTitle: SR.Get("SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InsertOldCard"), insertCardMessage: [SR.Get("SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InserOldCard_part1")!, new StyleableString(SR.Get("SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InserOldCard_Old")!, StyleableString.FontWeight.Bold), SR.Get("SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InserOldCard_part2")!, new StyleableString(oldCardNumberStr, StyleableString.FontWeight.Bold), SR.Get("SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InserOldCard_part3")!, new StyleableString(SR.Get("SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InserOldCard_Pin")!, StyleableString.FontWeight.Bold), SR.Get("SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InserOldCard_part4")!, new StyleableString(SR.Get("OK")!, StyleableString.FontWeight.Bold), "."]);
        await wdc.ReopenIfClosedAsync();
        return card;
    }
}
