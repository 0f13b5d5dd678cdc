/*
 * Builds a certificate request for a mandate as a plugin action. ExecuteAsync downloads mandate
 * configurations behind a wait dialog and picks one: automatically when only one exists, otherwise
 * through SelectMandateView. It then picks a smart card through GetCardAsync. The chosen
 * configuration's base64 data is decoded to a temp JSON file and passed to the NewCert generator
 * service, together with a request file path, the reader name and a mandate string. The request
 * file the generator writes is read back, the temp files are handed to TryDeleteFiles, and the
 * bytes are returned as RaInData tagged with mandate and pay parent values.
 */
using CreateMandateRequestPlugin.ViewModels;
using CreateMandateRequestPlugin.Views;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Mandates;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.NewCertGenerator;
using ZALBERIO.Abstractions.Services.SmartCards;
using ZALBERIO.Abstractions.UI;
using ValleTra.Abstractions.Localization;
using Microsoft.Extensions.Logging;

namespace CreateMandateRequestPlugin;

/// <summary>
/// The plugin receives all its services through the constructor and holds no mutable fields, so
/// each ExecuteAsync call starts from the same state.
/// </summary>
public class CreateMandateRequestCommonPlugin : RaInPlugin
{
    private readonly ILogger<CreateMandateRequestCommonPlugin> _logger;
    private readonly INewCertGeneratorService _newCertGeneratorService;
    private readonly DorteLorService _dortelorService;
    private readonly ITalnevoDialogManager _talnevoDialogManager;
    /// <summary>
    /// Logger handed to each SelectMandateViewModel built in ExecuteAsync.
    /// </summary>
    private readonly ILogger<SelectMandateViewModel> _vmLogger;
    private readonly IFileProvider _fileProvider;
    private readonly ISmartCardProvider _smartCardProvider;
    private readonly IViewNavigator _viewNavigator;
    /// <summary>
    /// Localizer bound to the Resources.Strings table; every dialog title, message and button
    /// caption in this class is looked up here by key.
    /// </summary>
    private readonly ValleTra.Abstractions.Localization.IStringLocalizer _stringLocalizer;

    public CreateMandateRequestCommonPlugin(
        ILogger<CreateMandateRequestCommonPlugin> logger,
        INewCertGeneratorService newCertGeneratorService,
        DorteLorService dortelorService,
        ITalnevoDialogManager talnevoDialogManager, ZALBERIO.Abstractions.IStringLocalizerFactory stringLocalizerFactory,
        ILogger<SelectMandateViewModel> vmLogger,
        IFileProvider fileProvider, ISmartCardProvider smartCardProvider,
        IViewNavigator viewNavigator)
    {
        _logger = logger;
        _newCertGeneratorService = newCertGeneratorService;
        _dortelorService = dortelorService;
        _talnevoDialogManager = talnevoDialogManager;
        _vmLogger = vmLogger;
        _fileProvider = fileProvider;
        _smartCardProvider = smartCardProvider;
        _viewNavigator = viewNavigator;
        // The localizer is built from the same resource class that ResxDictionaryName and
        // ResxAssemblyName report, so UI texts and plugin metadata point at one resource table.
        _stringLocalizer = stringLocalizerFactory
            .Create(typeof(Resources.Strings).FullName!,
                typeof(Resources.Strings).Assembly);
        // Id has no setter, so the constructor is the only place it can be assigned.
        Id = nameof(CreateMandateRequestCommonPlugin);
    }

    public override RaInPluginType Section { get; }
    public override string Id { get; }

    public override string ResxAssemblyName => typeof(Resources.Strings).Assembly.FullName!;

    public override string ResxDictionaryName => typeof(Resources.Strings).FullName!;

    /// <summary>
    /// The action caption is given as a resource key name, not as text; nameof keeps it in step
    /// with the generated Strings member.
    /// </summary>
    public override string UiActionResxKey => nameof(Resources.Strings.CreateMandateRequestCommonPlugin_PluginUiResxKey);
    public override string? UiDescriptionResxKey => null;

    /// <summary>
    /// Returns the request wrapped in RaInData, or null when no mandate exists, mandate or card
    /// selection is cancelled, no card is found, or the generator leaves no request file. A non-Ok
    /// generator status throws NewCertGeneratorException. Steps run in a fixed order: mandate, then
    /// card, then generation.
    /// </summary>
    public override async Task<RaInData?> ExecuteAsync()
    {
        _logger.LogInformation("Create Request for mandate certificate called...");

        _logger.LogInformation("Obtaining mandate configurations from BICA");
        IReadOnlyList<MandateConfiguration>? mandates;
        // The using block closes this wait dialog as soon as the download finishes or throws,
        // before any info or selection dialog appears.
        using (await _talnevoDialogManager.ShowDisposableWaitDialogAsync(
                   _stringLocalizer["CreateMandateRequestCommonPlugin_ExecuteAsync_PleaseWait"],
                   _stringLocalizer["CreateMandateRequestCommonPlugin_ExecuteAsync_MandateConfigDownload"]))
        {
            mandates = await _dortelorService.GetMandateConfigurationsAsync();
        }

        // An empty list ends the run with an info dialog and null, not with an error.
        if (mandates.Count == 0)
        {
            await _talnevoDialogManager.ShowInfoDialogAsync(
                _stringLocalizer["CreateMandateRequestCommonPlugin_ExecuteAsync_InfoDialogTitle"],
                _stringLocalizer["CreateMandateRequestCommonPlugin_ExecuteAsync_NoMandatesFound"]);
            return null;
        }

        MandateObjectViewModel? selectedMandate;
        // With exactly one configuration no dialog is shown; a list of one yields that item
        // directly, while two or more go to SelectMandateView.
        if (mandates.Count == 1)
        {
            var mandate = mandates[0];
            selectedMandate = new MandateObjectViewModel(mandate);
        }
        else
        {
            List<MandateObjectViewModel> mandatesForSelection = GetMandatesForSelection(mandates);
            var selectVm = new SelectMandateViewModel(_vmLogger, mandatesForSelection, _talnevoDialogManager,
                _stringLocalizer, _viewNavigator);

            var selectMandateView = new SelectMandateView(selectVm);
            var result = await _talnevoDialogManager.ShowInPlaceDialogAsync(selectMandateView);

            // A null dialog result is read as the user cancelling.
            if (result == null)
            {
                _logger.LogInformation("User canceled the dialog for selecting mandate configuration");
                return null;
            }

            // A non-null result of any other type is reported with an error dialog and ends the
            // run with null.
            if (result is not MandateObjectViewModel selection)
            {
                _logger.LogError("No mandate selected but select dialog returned true!");
                await _talnevoDialogManager.ShowErrorDialogAsync(
                    _stringLocalizer["CreateMandateRequestCommonPlugin_ExecuteAsync_ChooseMandate"],
                    _stringLocalizer["CreateMandateRequestCommonPlugin_ExecuteAsync_NoMandateChosen"]);
                return null;
            }

            selectedMandate = selection;
        }

        _logger.LogInformation(
            "Selected mandate: {MandateId} - {MandateName} with PayParent {PayParentId} ({PayParentName})",
            selectedMandate.MandateConfiguration.MandateId, selectedMandate.MandateConfiguration.MandateName,
            selectedMandate.MandateConfiguration.PayparentId, selectedMandate.MandateConfiguration.PayparentName);

        // The file name combines mandate id and pay parent id; for example, mandate M1 with pay
        // parent 7 gives Mantate_M1_PP_7.json in the temp folder.
        var newcertConfigFileName = Path.Combine(_fileProvider.GetTempPath(true),
            $"Mantate_{selectedMandate.MandateConfiguration.MandateId}_PP_{selectedMandate.MandateConfiguration.PayparentId}.json");
        // This wait dialog is not in a using block; the finally below disposes it on every exit
        // from the try, including early returns and thrown exceptions.
        var waitDialog = await _talnevoDialogManager.ShowDisposableWaitDialogAsync(c =>
        {
            c.Title = _stringLocalizer["CreateMandateRequestCommonPlugin_ExecuteAsync_PleaseWait"];
            c.Message = _stringLocalizer["CreateMandateRequestCommonPlugin_ExecuteAsync_LoadingSmartCard"];
        });
        try
        {
            // we need to load the card
            var card = await GetCardAsync();
            // Null covers both cases: no card present, and a cancelled card choice. Either way the
            // run ends without a request.
            if (card == null)
            {
                // the method has shown error
                return null;
            }

            // The same wait dialog is reused for the generation step; if it is no longer open, it
            // is reopened so progress stays visible.
            waitDialog.Message = _stringLocalizer["CreateMandateRequestCommonPlugin_ExecuteAsync_CreatingRequest"];
            if (!waitDialog.IsOpened) await waitDialog.TryReopenAsync();

            // we need to decode the newcert config to file to be able
            var newcertConfigData = Convert.FromBase64String(selectedMandate.MandateConfiguration.ConfigurationDataBase64String);
            await _fileProvider.WriteFileAsync(newcertConfigFileName, newcertConfigData!);

            // The generator is expected to write the request to this random path; the file's
            // existence is checked afterwards to tell a created request from a cancellation.
            var reqFileName = _fileProvider.GetRandomFile("req");
            var reqFileNameTuple = new KeyValuePair<string, string>("reqfile", reqFileName);
            var readerTypeTuple = new KeyValuePair<string, string>("reader", card.ReaderName);
            // The mandate argument is the id and name joined by a semicolon and ended with a pipe;
            // for example, id M1 and name Main give M1;Main|.
            var mandatesTuple =
                new KeyValuePair<string, string>("mandates",
                    $"{selectedMandate.MandateConfiguration.MandateId};{selectedMandate.MandateConfiguration.MandateName}|"); // seems strange, but it is as it is
            // The three pairs travel as extra generator arguments alongside the specific config
            // path.
            var extraParams = new[]
                {
                    reqFileNameTuple, readerTypeTuple, mandatesTuple
                };

            var result =
                await _newCertGeneratorService.CreateRequestUsingNewCertAsync(specificConfigPath: newcertConfigFileName,
                    additionalArguments: extraParams);

            // Any status other than Ok ends the run with NewCertGeneratorException instead of a
            // null result.
            if (result != NewCertResultStatus.Ok)
            {
                _logger.LogError(
                    "Error occured during NewCert create request process. Status: {Status}. Throwing exception",
                    result);
                throw new NewCertGeneratorException(result);
            }
            else
                _logger.LogInformation(
                    "NewCert process finished successfully. Request was created or user manually cancelled proces generation.");

            // The generator reports Ok also when the user cancels inside it. A missing request
            // file therefore means cancellation and yields null rather than an exception.
            if (!File.Exists(reqFileName))
            {
                _logger.LogError(
                    "Request file {TempReqFileName} was not created. Returning null as result",
                    reqFileName);

                return null;
            }

            _logger.LogInformation("Request found in {TempReqFileName}. Reading request file", reqFileName);

            var rawData = await _fileProvider.ReadFileAsync(reqFileName);

            // Temp files are deleted only after the request bytes are in memory; TryDeleteFiles
            // logs any deletion failure and does not fail the run.
            TryDeleteFiles(newcertConfigFileName, reqFileName);

            // we need to determine PayParentId from used MandateConfiguration, also we need to provide data wich mandate was selected, just for sure it is
            RaInData raInData = new(rawData)
            {
                AdditionalProperties =
                {
                    {
                        "RecommendedPayParentId",
                        selectedMandate.MandateConfiguration.PayparentId.ToString()
                    },
                    {
                        "MandateId",
                        selectedMandate.MandateConfiguration.MandateId
                    },
                    {
                        "MandateName",
                        selectedMandate.MandateConfiguration.MandateName
                    },
                    {
                        "MandateConfigurationInfo",
                        selectedMandate.MandateConfiguration.ConfigurationDesc ?? "No description"
                    }
                }
            };
            // RecommendedPayParentId holds PayparentId as text, and a null ConfigurationDesc
            // becomes the text No description.
            return raInData;
        }
        finally
        {
            // Disposing closes the generation wait dialog whether the run returns a request,
            // returns null or throws.
            waitDialog?.Dispose();
        }
    }

    /// <summary>
    /// Wraps each configuration in a MandateObjectViewModel and keeps the source order, so the
    /// selection view lists them as downloaded; an empty input gives an empty list.
    /// </summary>
    private List<MandateObjectViewModel> GetMandatesForSelection(IReadOnlyList<MandateConfiguration> mandates)
    {
        var list = new List<MandateObjectViewModel>();
        foreach (var man in mandates)
        {
            list.Add(new MandateObjectViewModel(man));
        }

        return list;
    }

    /// <summary>
    /// Handles each path on its own: a failure on one file is logged as a warning and the loop
    /// moves on to the next, so no exception escapes.
    /// </summary>
    private void TryDeleteFiles(params string[] files)
    {
        foreach (var file in files)
        {
            try
            {
                _fileProvider.DeleteFile(file);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Error occured during deleting file {FilePath}", file);
            }
        }
    }


    /// <summary>
    /// Returns the card whose reader name is passed to the generator. Zero cards show an error
    /// dialog and give null. One card is taken without asking. Two or more open a selection dialog,
    /// and cancelling it gives null without any error dialog.
    /// </summary>
    private async Task<ZALBERIO.Abstractions.Models.SmartCards.NamedSmartCard?> GetCardAsync()
    {
        var cards =
            await _smartCardProvider.GetPresentSmartCardsAsync(
                mustHaveContainer: false);

        if (cards.Count == 0)
        {
            _logger.LogError("No smart card found");
            await _talnevoDialogManager.ShowErrorDialogAsync(
                _stringLocalizer["CreateMandateRequestCommonPlugin_GetCardAsync_NoSmartCardFound"]);
            return null;
        }

        _logger.LogDebug("Found these cards: {Cards}", cards);

        ZALBERIO.Abstractions.Models.SmartCards.NamedSmartCard card;
        if (cards.Count == 1)
        {
            card = cards[0];
            _logger.LogInformation("Only one card found, selecting it automatically, card: {Card}", card);
        }
        else
        {
            _logger.LogInformation("More than one card found, showing selection dialog");
            // The dialog's button captions reuse the Cancel and Choose texts of SelectMandateView.
            var cardFromDialog = await _talnevoDialogManager.ShowSelectSmartCardDialogAsync(cards,
                _stringLocalizer["CreateMandateRequestCommonPlugin_GetCardAsync_ChooseCardTitle"],
                _stringLocalizer["CreateMandateRequestCommonPlugin_GetCardAsync_ChooseCardMsg"],
                _stringLocalizer["SelectMandateView_Cancel"],
                _stringLocalizer["SelectMandateView_Choose"]);

            if (cardFromDialog == null)
            {
                _logger.LogWarning("User canceled card selection");
                return null;
            }

            _logger.LogInformation("User selected card: {Card}", cardFromDialog);
            card = cardFromDialog;
        }

        return card;
    }
}
