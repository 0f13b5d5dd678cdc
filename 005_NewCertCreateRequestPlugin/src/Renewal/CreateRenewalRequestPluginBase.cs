/*
 * Abstract plugin that builds a certificate renewal request from a smart card. ExecuteAsync wraps
 * the real flow so that security violations reach the caller, cancellations end quietly with null,
 * and any other error is logged and shown in an error dialog. The flow shows a wait dialog,
 * obtains a card, runs the OnExecutingAsync hook, checks that the card may be renewed, and hands
 * the work to the request creation facade, passing the OnGettingRequestAsync hook as a callback.
 * Derived classes supply Context and may set ChangeCard and OperatorCertificateSerialNumber in
 * OnExecutingAsync, which runs before both the card check and the facade call that read them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using Microsoft.Extensions.Logging;
using NewCertCreateRequestPlugin.Resources;
using ZALBERIO;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Models.SmartCards;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Abstractions.Services.SmartCards;

namespace NewCertCreateRequestPlugin.Renewal;

public abstract class CreateRenewalRequestPluginBase : RaInPlugin
{
    private readonly ILogger _logger;
    protected readonly ITalnevoDialogManager _dialogManager;
    protected readonly IStringLocalizer _stringLocalizer;
    protected readonly ISmartCardProvider _cardProvider;
    private readonly IFileProvider _fileProvider;
    private readonly ICertificateRequestCreationFacade _helper;
    /// <summary>
    /// Decides where the card comes from (selection versus the operator reader) and whether the
    /// facade runs in operator mode.
    /// </summary>
    internal abstract RenewalContext Context { get; }

    protected CreateRenewalRequestPluginBase(
        ILogger logger, ITalnevoDialogManager dialogManager, IStringLocalizerFactory stringLocalizerFactory, 
        ISmartCardProvider cardProvider, IFileProvider fileProvider,
        ICertificateRequestCreationFacade helper)
    {
        _logger = logger;
        _dialogManager = dialogManager;
        // The localizer is built from the Strings resource type, so every key below resolves
        // against this plugin's own resources.
        _stringLocalizer = stringLocalizerFactory.Create(typeof(Strings).FullName, typeof(Strings).Assembly);
        _cardProvider = cardProvider;
        _fileProvider = fileProvider;
        _helper = helper;
        // GroupId is get-only and sealed, so this constructor assignment is the only value any
        // derived plugin can have.
        GroupId = "Group_CertificateRenewal";
    }

    public sealed override RaInPluginType Section { get; }

    public override string ResxAssemblyName => typeof(Strings).Assembly.FullName!;
    public override string ResxDictionaryName => typeof(Strings).FullName!;
    public override string UiDescriptionResxKey => null!;

    public sealed override string GroupId { get; }

    /// <summary>
    /// When true, the card permission check is bypassed, the flag goes to the facade, and it is
    /// recorded on the result.
    /// </summary>
    protected bool ChangeCard { get; set; }
    /// <summary>
    /// Passed to the facade as is, so it stays null unless a derived class sets it before the
    /// facade call.
    /// </summary>
    protected string OperatorCertificateSerialNumber { get; set; }

    public sealed override async Task<RaInData> ExecuteAsync()
    {
        try
        {
            return await ExecuteUnsafeAsync();
        }
        catch (SecurityViolationException)
        {
            // Security violations are rethrown rather than turned into an error dialog and a null
            // result.
            throw;
        }
        catch (TaskCanceledException)
        {
            // A cancelled task counts as a silent abort: no log and no dialog.
            return null;
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Error during renewal request creation");
            await _dialogManager.ShowErrorDetailDialogAsync(e, _stringLocalizer["CreateRenewalRequestPluginBase_ExecuteAsync_ErrorWhileCreatingRequest"]);
            return null;
        }
    }
    
    private async Task<RaInData> ExecuteUnsafeAsync()
    {
        // The using declaration disposes the wait dialog container when the method exits on any
        // path, including early null returns and exceptions.
        using var wdc = new WaitDialogContainer();
        wdc.Dialog = await _dialogManager.ShowDisposableWaitDialogAsync(x =>
        {
            x.Title = _stringLocalizer["CreateRequestCommonPlugin_ExecuteAsync_PleaseWait"];
            x.Message = _stringLocalizer["CreateRenewalRequestPluginBase_ExecuteUnsafeAsync_LoadingSmartCards"];
        });
        
        SmartCardInfo card = await GetCardAsync(wdc.Dialog);
        // Only operator mode shows an error here, because in client mode SelectSmartCardAsync has
        // already shown its own message or the user cancelled.
        if (card is null)
        {
            if (Context == RenewalContext.Operator)
            {
                _logger.LogCritical("No smart card found in reader for operator certificate renewal!");
                await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["CreateRenewalRequestPluginBase_ExecuteUnsafeAsync_NoCardInOpraReader"]);
            }
            
            return null;
        }

        using TemporaryFile reqFile = new FileInfo(_fileProvider.GetRandomFile("req"));
        
        wdc.Dialog.Message = _stringLocalizer["CreateRequestCommonPlugin_ExecuteAsync_NewCertIsRunning"];

        // This hook must run before IsCardAllowedForRenewalAsync, because a derived class may set
        // ChangeCard here and the check reads it.
        await OnExecutingAsync(card);
        // Dialogs opened inside the hook can close the wait dialog, so it is reopened before
        // continuing.
        await wdc.ReopenIfClosedAsync();
        
        if (await IsCardAllowedForRenewalAsync(card) is false)
        {
            _logger.LogError("Smart card {Card} is not allowed to be used for certificate renewal", card.CardNumber);
            return null;
        }

        bool operatorMode = Context == RenewalContext.Operator;
        
        // The lambda lets the facade hand the request file back to OnGettingRequestAsync and then
        // restores the wait dialog that the hook's dialogs may have closed.
        RaInData result = await _helper.CreateRenewalRequestAsync(
            wdc, OperatorCertificateSerialNumber, card, 
            operatorMode, ChangeCard, async requestFile =>
            {
                await OnGettingRequestAsync(requestFile);
                await wdc.ReopenIfClosedAsync();
            });

        if (result is null)
            return null;

        // The result is tagged for later steps: for example, Operator context with ChangeCard true
        // gives "Operator" and "True".
        result.AdditionalProperties["Renewal"] = Context.ToString();
        result.AdditionalProperties["Renewal:ChangeCard"] = ChangeCard.ToString();
        
        await OnExecutedAsync(result);
        return result;
    }

    protected virtual async Task<SmartCardInfo> GetCardAsync(IWaitDialog waitDialog)
    {
        // A client chooses among the cards present, while an operator's card is read directly from
        // the operator reader without asking.
        if (Context == RenewalContext.Client)
        {
            string select = Context switch
            {
                RenewalContext.Client => _stringLocalizer["CreateRenewalRequestPluginBase_ExecuteUnsafeAsync_SelectSmartCardWithCertificateToRenew"],
                RenewalContext.Operator => _stringLocalizer["CreateRenewalRequestPluginBase_ExecuteUnsafeAsync_SelectSmartCardWithCertificateToRenew_Operator"],
                _ => throw new InvalidOperationException("Invalid renewal context"),
            };

            // cardsWithCertOnly is false here, so every present card is offered, including cards
            // with no certificate.
            return (SmartCardInfo)await SelectSmartCardAsync(select, false, waitDialog);
        }
        else
        {
            return await _cardProvider.GetSmartCardInfoAsync(_cardProvider.OperatorReaderName);
        }
    }

    /// <summary>
    /// The result depends on the count: zero cards shows an error and returns null, one card is
    /// returned without asking, and more cards open a selection dialog where cancelling also gives
    /// null.
    /// </summary>
    protected async Task<NamedSmartCard> SelectSmartCardAsync(string message, bool cardsWithCertOnly, IWaitDialog waitDialog)
    {
        _logger.LogInformation("Loading smart cards for renewal request");
        IReadOnlyList<NamedSmartCard> cards = await _cardProvider.GetPresentSmartCardsAsync(true, true);
        _logger.LogInformation("Loaded smart cards for renewal request");

        if (cardsWithCertOnly)
            cards = await FilterCardsWithoutCertificate(cards, waitDialog);

        if (cards.Count == 0)
        {
            _logger.LogInformation("No smart cards found for renewal request");
            await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["CreateRenewalRequestPluginBase_SelectSmartCardAsync_NoSmartCardFoundForRenewal"]);
            return null;
        }

        if (cards.Count == 1)
        {
            _logger.LogInformation("Only one smart card found for renewal request, selecting automatically, card: {Card}", cards[0]);
            return cards[0];
        }

        _logger.LogInformation("Selecting smart card for renewal request, card dialog message: {Message}", message);
        NamedSmartCard selectedCard = await _dialogManager.ShowSelectSmartCardDialogAsync(cards,
            _stringLocalizer["CreateRenewalRequestPluginBase_SelectSmartCardAsync_SelectSmartCardForRenewal"], message,
            _stringLocalizer["BtnCancel"], _stringLocalizer["BtnChoose"]);
        // The selection dialog can hide the wait dialog, so it is reopened whether the user chose
        // a card or cancelled.
        await waitDialog.TryReopenAsync();

        if (selectedCard is null)
        {
            _logger.LogInformation("Smart card selection for renewal request was cancelled");
            return null;
        }

        _logger.LogInformation("Selected smart card for renewal request: {Card}", selectedCard);
        return selectedCard;
    }

    /// <summary>
    /// Reads each card through its reader and keeps it only if it can be read and at least one
    /// container holds a certificate; the dialog shows progress per card and gets its previous
    /// message back at the end.
    /// </summary>
    private async Task<List<NamedSmartCard>> FilterCardsWithoutCertificate(IReadOnlyList<NamedSmartCard> namedCards, IWaitDialog dialog)
    {
        _logger.LogInformation("Filtering smart cards with certificates for renewal request");
        string originalDialogMessage = dialog.Message;
        var cards = new List<NamedSmartCard>(namedCards.Count);

        foreach (NamedSmartCard card in namedCards)
        {
            dialog.Message = string.Format(_stringLocalizer["CreateRenewalRequestPluginBase_FilterCardsWithoutCertificate_CheckingSmartCardNo"], card.CardNumber.SpaceOut());
            SmartCard smartCard = await _cardProvider.GetSmartCardAsync(card.ReaderName);
            if (smartCard is null)
                continue;

            if (!smartCard.Containers.Any(x => x.Certificates.Count > 0))
            {
                _logger.LogInformation("Smart card {Card} does not contain any certificates", card);
                continue;
            }

            cards.Add(card);
        }

        // Puts back the message that was shown before filtering began, so the caller's wait text
        // is unchanged.
        dialog.Message = originalDialogMessage;
        return cards;
    }
    
    /// <summary>
    /// With ChangeCard set the facade's rule is skipped entirely; otherwise the facade decides,
    /// told whether this is operator mode.
    /// </summary>
    protected virtual Task<bool> IsCardAllowedForRenewalAsync(SmartCardInfo card)
    {
        if (ChangeCard)
        {
            _logger.LogInformation("Card {Card} is allowed for certificate renewal, because operator wants to change card while renewing certificate", card.CardNumber);
            return Task.FromResult(true);
        }

        return Task.FromResult(_helper.IsCardAllowedForRenewal(card, Context == RenewalContext.Operator));
    }

    #region Overridden methods

    /// <summary>
    /// Default no-op hook, called after a card is obtained and before the permission check.
    /// </summary>
    protected virtual Task OnExecutingAsync(SmartCardInfo card)
    {
        //do nothing
        return Task.CompletedTask;
    }

    /// <summary>
    /// Default no-op hook, called with the result after it has been tagged with context and
    /// ChangeCard.
    /// </summary>
    protected virtual Task OnExecutedAsync(RaInData result)
    {
        //do nothing
        return Task.CompletedTask;
    }

    /// <summary>
    /// Default no-op hook, reached through the callback given to the facade, with the request file.
    /// </summary>
    protected virtual Task OnGettingRequestAsync(FileInfo requestFile)
    {
        //do nothing
        return Task.CompletedTask;
    }

    #endregion
}
