/*
 * Loads an existing request from the CA using a numeric file request id that the user types in.
 * ExecuteAsync shows an input dialog whose Validate callback lets the user confirm only an
 * all-digit id of exactly LENGTH_LIMIT digits. It then shows a wait dialog while DorteLorService
 * fetches the request file as a Base64 string. The decoded bytes become the returned RaInData,
 * tagged with the id. Any failure is logged, reported in an error dialog and turned into a null
 * result. The constructor fixes the resource keys and dictionary that label the plugin.
 */
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Services.CA;
using ValleTra.Abstractions;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using Microsoft.Extensions.Logging;
using SelectExistingRequestPlugin.Resources;
using ZALBERIO;
using ZALBERIO.Abstractions;

namespace SelectExistingRequestPlugin;

public class GetRequestFromCaPlugin : RaInPlugin
{
    private readonly ILogger<GetRequestFromCaPlugin> _logger;
    private readonly IDialogManager _dialogManager;
    private readonly IStringLocalizer _stringLocalizer;
    private readonly DorteLorService _caService;
    /// <summary>
    /// Exact number of digits a request id must have. Shorter input shows no error but keeps OK
    /// disabled, and longer input shows an error that names this limit.
    /// </summary>
    private const int LENGTH_LIMIT = 6;

    public GetRequestFromCaPlugin(ILogger<GetRequestFromCaPlugin> logger, IDialogManager dialogManager, IStringLocalizerFactory stringLocalizerFactory, DorteLorService caFacade)
    {
        _logger = logger;
        _dialogManager = dialogManager;
        // Localizer over the plugin's Strings resources. Every dialog text in this class is looked
        // up through it by resource key name.
        _stringLocalizer = stringLocalizerFactory.Create(typeof(Strings).FullName, typeof(Strings).Assembly);
        _caService = caFacade;
        UiActionResxKey = nameof(Strings.GetRequestFromCaPlugin_GetRequestFromCa_Title);
        UiDescriptionResxKey = nameof(Strings.GetRequestFromCaPlugin_GetRequestFromCa_Description);
        ResxAssemblyName = typeof(Strings).Assembly.FullName;
        ResxDictionaryName = typeof(Strings).FullName;
    }

    /// <inheritdoc />
    public override string UiActionResxKey { get; }

    /// <inheritdoc />
    public override string UiDescriptionResxKey { get; }

    /// <inheritdoc />
    public override string ResxAssemblyName { get; }

    /// <inheritdoc />
    public override string ResxDictionaryName { get; }

    /// <inheritdoc />
    public sealed override RaInPluginType Section => RaInPluginType.LoadRequest;

    /// <inheritdoc />
    public override string Id => nameof(GetRequestFromCaPlugin);

    /// <inheritdoc />
    public override async Task<RaInData?> ExecuteAsync()
    {
        _logger.LogInformation("GetRequestFromCaPlugin started");

        _logger.LogInformation("Waiting for user input");

        var fileReqID = await _dialogManager.ShowSimpleInputDialogAsync(
            _stringLocalizer[nameof(Strings.GetRequestFromCaPlugin_GetRequestFromCa_FileDialog)], "",
            _stringLocalizer[nameof(Strings.GetRequestFromCaPlugin_TextBox)], "",
            _stringLocalizer[nameof(Strings.OK)], _stringLocalizer[nameof(Strings.Cancel)],
            Validate);

        // When the dialog yields no id there is nothing to fetch, so the plugin ends with null and
        // no wait dialog is shown.
        if (fileReqID.IsNullOrEmpty())
        {
            _logger.LogWarning("No fileReqId inserted");
            return null;
        }

        // The wait dialog is opened before the try so that the finally can close it on both the
        // success and the failure paths.
        var waitDialog = await _dialogManager.ShowDisposableWaitDialogAsync(
            _stringLocalizer[nameof(Strings.GetRequestFromCaPlugin_DownloadingRequest)],
            _stringLocalizer[nameof(Strings.GetRequestFromCaPlugin_CommucationWithDortelorServers)], (Action?)null);

        try
        {
            _logger.LogInformation("Sending request to CA");

            // The CA returns the request as Base64 text. Convert.FromBase64String throws
            // FormatException on anything else, and the catch below handles that like a failed
            // download. The id is kept in AdditionalProperties under RequestFileId.
            return new RaInData(Convert.FromBase64String(await _caService.GetRequestFileFromCA(fileReqID)))
            {
                AdditionalProperties = { { "RequestFileId", fileReqID } }
            };
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while getting request ID={RequestFileId}", fileReqID);

            // The message is built from a localized first part, the id in bold and a localized
            // second part, so the user sees which id failed.
            await _dialogManager.ShowErrorDialogAsync(_stringLocalizer[nameof(Strings.Error)],
                _stringLocalizer[nameof(Strings.OK)],
                _stringLocalizer.Get(
                    _stringLocalizer[nameof(Strings.GetRequestFromCaPlugin_FileReqIdNotFound_Part1)]), (fileReqID, StyleableString.FontWeight.Bold),
                _stringLocalizer[nameof(Strings.GetRequestFromCaPlugin_FileReqIdNotFound_Part2)]);

            return null;
        }
        finally
        {
            // Runs after the catch has awaited the error dialog, so the wait dialog stays open
            // underneath it until the user closes the error.
            waitDialog?.Dispose();
        }
    }

    /// <summary>
    /// Input callback for the dialog. The returned string is the error to show, with empty meaning
    /// none, and enableConfirmationButton decides whether OK can be pressed. For example, "12a"
    /// gives the numbers-only message, "12345" gives no message with OK disabled, "123456" enables
    /// OK, and "1234567" gives the length message.
    /// </summary>
    private string Validate(ref string input, ref bool enableConfirmationButton)
    {
        // Reset on every call so that OK is enabled only when this call reaches the exact-length
        // branch.
        enableConfirmationButton = false;
        if (input is null)
        {
            return "";
        }

        // An empty string has no characters to reject and length 0, so it falls through to no
        // message with OK disabled.
        foreach (var ch in input)
        {
            if (!char.IsDigit(ch))
            {
                return _stringLocalizer[nameof(Strings.GetRequestFromCaPlugin_Validate_NumbersOnly)];
            }
        }

        if (input.Length == LENGTH_LIMIT)
        {
            enableConfirmationButton = true;
        }
        else if (input.Length > LENGTH_LIMIT)
        {
            return $"{_stringLocalizer[nameof(Strings.GetRequestFromCaPlugin_Validate_LengthLimit_Part1)]}{LENGTH_LIMIT}{_stringLocalizer[nameof(Strings.GetRequestFromCaPlugin_Validate_LengthLimit_Part2)]}";
        }

        return "";
    }
}
