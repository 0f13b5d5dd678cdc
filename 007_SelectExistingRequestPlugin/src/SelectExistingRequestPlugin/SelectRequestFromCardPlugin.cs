/*
 * Loads a request stored on a smart card. ExecuteAsync wraps the whole flow so that any exception
 * is logged, shown in an error detail dialog and turned into null. InternalExecuteAsync keeps a
 * wait dialog open while GetCardAsync picks a card outside the operator's reader and the card is
 * read. ExportRequestAsync then parses the card's exported requests and picks one. Each step that
 * finds nothing or is cancelled returns null. A chosen request is returned as its original
 * exported bytes, tagged with the card number by CreateData.
 */
using ZALBERIO;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.SmartCards;
using ZALBERIO.Abstractions.Services.SmartCards;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Core.Services.Request;
using Microsoft.Extensions.Logging;
using SelectExistingRequestPlugin.Resources;
using System.Text;
using ValleTra.Abstractions;

namespace SelectExistingRequestPlugin;

public class SelectRequestFromCardPlugin : RaInPlugin
{
    private readonly ILogger<SelectRequestFromCardPlugin> _logger;
    private readonly ISmartCardProvider _smartCardProvider;
    private readonly IStringLocalizerFactory _stringLocalizerFactory;
    private readonly ITalnevoDialogManager _dialogManager;
    private readonly IRequestParsingService _requestParsingService;
    /// <summary>
    /// Created once from _stringLocalizerFactory over the plugin's Strings resources. All dialog
    /// texts in this class are looked up through it.
    /// </summary>
    private readonly IStringLocalizer _stringLocalizer;

    public SelectRequestFromCardPlugin(
        ILogger<SelectRequestFromCardPlugin> logger,
        ISmartCardProvider smartCardProvider,
        IStringLocalizerFactory stringLocalizerFactory,
        ITalnevoDialogManager dialogManager, IRequestParsingService requestParsingService)
    {
        _logger = logger;
        _smartCardProvider = smartCardProvider;
        _stringLocalizerFactory = stringLocalizerFactory;
        _dialogManager = dialogManager;
        _requestParsingService = requestParsingService;
        _stringLocalizer = stringLocalizerFactory.Create(typeof(Strings).FullName, typeof(Strings).Assembly);
        UiActionResxKey = nameof(Strings.SelectRequestFromCardPlugin_SelectRequestFromCard_Title);
        UiDescriptionResxKey = nameof(Strings.SelectRequestFromCardPlugin_SelectRequestFromCard_Description);
        ResxAssemblyName = typeof(Strings).Assembly.FullName;
        ResxDictionaryName = typeof(Strings).FullName;
    }

    /// <inheritdoc />
    public override RaInPluginType Section => RaInPluginType.LoadRequest;

    /// <inheritdoc />
    public override string Id => nameof(SelectRequestFromCardPlugin);
    /// <inheritdoc />
    public override string UiActionResxKey { get; }
    /// <inheritdoc />
    public override string UiDescriptionResxKey { get; }
    /// <inheritdoc />
    public override string ResxAssemblyName { get; }
    /// <inheritdoc />
    public override string ResxDictionaryName { get; }

    /// <inheritdoc />
    public override async Task<RaInData?> ExecuteAsync()
    {
        // Catches everything the inner flow throws, such as card access errors or a duplicate key
        // in ExportRequestAsync. The host therefore receives null and the user sees the exception
        // details instead of the failure propagating.
        try
        {
            _logger.LogInformation("Selecting request from card");
            return await InternalExecuteAsync();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error occurred while selecting/exporting request from card");
            await _dialogManager.ShowErrorDetailDialogAsync(ex,
                _stringLocalizer[
                    nameof(Strings.SelectRequestFromCardPlugin_ExecuteAsync_ErrorWhileLoadingSmartCardData)]);
            return null;
        }
    }

    private async Task<RaInData?> InternalExecuteAsync()
    {
        _logger.LogInformation("Listing all present cards");
        // The wait dialog is created before the try so that the finally disposes it whichever way
        // the flow ends, including every null return and every exception.
        var dialog = await _dialogManager.ShowDisposableWaitDialogAsync(x =>
        {
            x.Title = _stringLocalizer[nameof(Strings.WaitDialog_Title)];
            x.Message = _stringLocalizer[nameof(Strings.SelectRequestFromCardPlugin_ExecuteAsync_LoadingSmartCards)];
        });

        try
        {
            var cardInfo = await GetCardAsync();
            if (cardInfo is null)
            {
                return null;
            }

            // The same wait dialog is reused for the card read. Its message is switched, and if it
            // is no longer open a reopen is attempted so progress stays visible.
            dialog.Message =
                _stringLocalizer[nameof(Strings.SelectRequestFromCardPlugin_ExecuteAsync_LoadingRequestsFromCard)];
            if (!dialog.IsOpened)
            {
                await dialog.TryReopenAsync();
            }

            // Null here means the card could not be read. The error names the spaced-out card
            // number and the reader name in bold, between localized text parts.
            var card = await _smartCardProvider.GetSmartCardAsync(cardInfo);
            if (card is null)
            {
                _logger.LogError("Could not read smart card data, either the card was removed or the operation failed");
                await _dialogManager.ShowStyleableErrorDialogAsync(
                    _stringLocalizer[nameof(Strings.SelectRequestFromCardPlugin_ExecuteAsync_CouldNotLoadSmartCard_part1)],
                    new StyleableString(cardInfo.CardNumber.SpaceOut(), StyleableString.FontWeight.Bold),
                    _stringLocalizer[nameof(Strings.SelectRequestFromCardPlugin_ExecuteAsync_CouldNotLoadSmartCard_part2)],
                    new StyleableString(cardInfo.ReaderName, StyleableString.FontWeight.Bold),
                    _stringLocalizer[nameof(Strings.SelectRequestFromCardPlugin_ExecuteAsync_CouldNotLoadSmartCard_part3)]);

                return null;
            }

            return await ExportRequestAsync(card);
        }
        finally
        {
            dialog?.Dispose();
        }
    }

    private async Task<RaInData?> ExportRequestAsync(SmartCard card)
    {
        var allRequestsFromCard = await _smartCardProvider.TryExportRequestsAsync(card);
        // Each exported entry is decoded as UTF-8 and parsed into a RequestModel. An entry that
        // fails to parse is logged with its text and dropped as null, so one bad entry does not
        // hide the others. The dictionary maps each parsed model to its original bytes, which are
        // what is returned later. If two entries give keys that compare equal, ToDictionary throws
        // ArgumentException and ExecuteAsync reports it.
        var requests = allRequestsFromCard
            .Select(x =>
            {
                try
                {
                    return new KeyValuePair<RequestModel, byte[]>?(
                        new KeyValuePair<RequestModel, byte[]>(_requestParsingService.Parse(Encoding.UTF8.GetString(x)),
                            x));
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Could not parse exported request from card, request: {RequestData}",
                        Encoding.UTF8.GetString(x));
                    return null;
                }
            })
            .Where(x => x is not null)
            .ToDictionary(x => x!.Value.Key, x => x!.Value.Value);

        // Covers both a card with no exported entries and a card where every entry failed to
        // parse.
        if (requests.Count == 0)
        {
            _logger.LogWarning("No requests found on the card");
            await _dialogManager.ShowInfoDialogAsync(
                _stringLocalizer[nameof(Strings.SelectRequestFromCardPlugin_ExportRequestAsync_NoRequestOnCard_Title)],
                _stringLocalizer[nameof(Strings.OK)],
                _stringLocalizer[nameof(Strings.SelectRequestFromCardPlugin_ExportRequestAsync_NoRequestOnCard_Message_part1)],
                new StyleableString(card.CardNumber, StyleableString.FontWeight.Bold),
                _stringLocalizer[nameof(Strings.SelectRequestFromCardPlugin_ExportRequestAsync_NoRequestOnCard_Message_part2)]);
            return null;
        }

        // in case there's only one request on the card we select it automatically
        if (requests.Count == 1)
        {
            _logger.LogInformation("Only one request found, selecting it automatically");
            return CreateData(requests.Values.First(), card.CardNumber);
        }

        // Only the parsed models are offered to the user. The model picked is then the key used to
        // look up its raw bytes, and null means the user cancelled.
        var willSaveRequest = await _dialogManager.ShowSelectRequestDialog(requests.Keys, card.CardNumber,
            _stringLocalizer[nameof(Strings.Cancel)], _stringLocalizer[nameof(Strings.Dialog_Select)]);
        if (willSaveRequest is null)
        {
            _logger.LogWarning("User canceled request selection");
            return null;
        }

        return CreateData(requests[willSaveRequest], card.CardNumber);
    }

    private async Task<NamedSmartCard?> GetCardAsync()
    {
        // Present cards are listed, then any card in the operator's reader is removed, so that
        // card is never offered as the request source.
        var cards = await _smartCardProvider.GetPresentSmartCardsAsync(true, true);
        cards = cards.Where(x => x.ReaderName != _smartCardProvider.OperatorReaderName).ToList();

        // Zero cards after filtering, for example when only the operator's card is inserted, ends
        // with an error dialog and null.
        if (cards.Count == 0)
        {
            _logger.LogError("No smart card found");
            await _dialogManager.ShowErrorDialogAsync(
                _stringLocalizer[nameof(Strings.SelectRequestFromCardPlugin_ExecuteAsync_ErrorNoCardFound)]);
            return null;
        }

        _logger.LogDebug("Found these cards: {Cards}", cards);
        NamedSmartCard loadRequestFrom;

        // A single remaining card is used without asking. With two or more, the user chooses, and
        // cancelling returns null.
        if (cards.Count == 1)
        {
            loadRequestFrom = cards[0];
            _logger.LogInformation("Only one card found, selecting it automatically, card: {Card}", loadRequestFrom);
        }
        else
        {
            _logger.LogInformation("More than one card found, showing selection dialog");
            var selectedCard = await _dialogManager.ShowSelectSmartCardDialogAsync(
                cards,
                _stringLocalizer[nameof(Strings.SelectRequestFromCardPlugin_GetCardAsync_SelectSmartCard)],
                _stringLocalizer[nameof(Strings.SelectRequestFromCardPlugin_GetCardAsync_SelectSmartCardToLoadRequestFrom)],
                _stringLocalizer[nameof(Strings.Cancel)], _stringLocalizer[nameof(Strings.Dialog_Select)]);
            if (selectedCard == null)
            {
                _logger.LogWarning("User canceled card selection");
                return null;
            }

            _logger.LogInformation("User selected card: {Card}", selectedCard);
            loadRequestFrom = selectedCard;
        }

        return loadRequestFrom;
    }

    /// <summary>
    /// Wraps the bytes unchanged and records the source card number under RequestFromCardNumber.
    /// </summary>
    private static RaInData CreateData(byte[] req, string cardNumber)
    {
        return new RaInData(req)
        {
            AdditionalProperties = { { "RequestFromCardNumber", cardNumber } }
        };
    }
}
