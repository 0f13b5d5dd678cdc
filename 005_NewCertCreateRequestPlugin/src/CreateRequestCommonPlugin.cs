/*
 * Lets the user pick a smart card and then runs the external request generator against that card's
 * reader with the general client configuration file, returning the generated request bytes or
 * null. ExecuteAsync first asks the facade for a card through a WaitDialogContainer. It then opens
 * a separate disposable wait dialog and hands it, with the configuration file name and reader
 * name, to a BaseRequestGenerator built from the injected logger, file provider, localizer and
 * generator service. When no card is chosen, the run ends with null before that dialog or the
 * process starts.
 */
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Services.NewCertGenerator;
using ZALBERIO.Abstractions.Services.SmartCards;
using ZALBERIO.Abstractions.UI;
using Microsoft.Extensions.Logging;
using NewCertCreateRequestPlugin.Utils;
using NewCertCreateRequestPlugin.Models;
using NewCertCreateRequestPlugin.Resources;

namespace NewCertCreateRequestPlugin
{
    /// <summary>
    /// Ra in plugin that is using NewCert to create requests - for common Newcert usage
    /// </summary>
    public class CreateRequestCommonPlugin : RaInPlugin
    {
        private readonly ILogger<CreateRequestCommonPlugin> _logger;
        /// <summary>
        /// Logger typed for BaseRequestGenerator and handed to the generator built on each run, so
        /// generator entries carry that category.
        /// </summary>
        private readonly ILogger<BaseRequestGenerator> _baseLogger;
        private readonly INewCertGeneratorService _newCertGeneratorService;
        private readonly IFileProvider _fileProvider;
        private readonly ITalnevoDialogManager _dialogManager;
        private readonly ICertificateRequestCreationFacade _pluginsHelper;
        private readonly ISmartCardProvider _smartCardProvider;
        private readonly IStringLocalizer _stringLocalizer;

        /// <summary>
        /// Name of the client configuration file from ClientConfigurations folder
        /// </summary>
        private const string FILE_NAME_CONFIG = "ClientGeneralCzech.json";

        public CreateRequestCommonPlugin(
            ILogger<CreateRequestCommonPlugin> logger,
            ILogger<BaseRequestGenerator> baseLogger,
            IStringLocalizerFactory stringLocalizerFactory,
            INewCertGeneratorService newCertGeneratorService,
            IFileProvider fileProvider,
            ITalnevoDialogManager dialogManager,
            ICertificateRequestCreationFacade pluginsHelper,
            ISmartCardProvider smartCardProvider)
        {
            _logger = logger;
            _baseLogger = baseLogger;
            _newCertGeneratorService = newCertGeneratorService;
            _fileProvider = fileProvider;
            _dialogManager = dialogManager;
            _pluginsHelper = pluginsHelper;
            _smartCardProvider = smartCardProvider;
            // Built from the same resource type that ResxDictionaryName and ResxAssemblyName
            // report, so the dialog texts come from the resources the plugin advertises.
            _stringLocalizer = stringLocalizerFactory.Create(typeof(Strings).FullName, typeof(Strings).Assembly);
        }

        public override RaInPluginType Section => RaInPluginType.CreateRequest;

        /// <summary>
        /// The identifier is the class name, so renaming the class changes the Id the plugin
        /// reports.
        /// </summary>
        public override string Id => nameof(CreateRequestCommonPlugin);

        public override string ResxAssemblyName => typeof(Strings).Assembly.FullName!;

        public override string ResxDictionaryName => typeof(Strings).FullName!;

        /// <summary>
        /// Resolves to "CreateRequestCommonPlugin_PluginUiText".
        /// </summary>
        public override string UiActionResxKey => nameof(CreateRequestCommonPlugin) + "_" + "PluginUiText";

        public override string? UiDescriptionResxKey => null;

        /// <summary>
        /// Executes creating request process using NewCert - common solution
        /// </summary>
        public override async Task<RaInData?> ExecuteAsync()
        {
            _logger.LogInformation("Create Request using NewCert called - common newcert configuration");
            // A fresh generator is built on every run and keeps no state between runs beyond the
            // injected services.
            BaseRequestGenerator baseGenerator = new(_baseLogger, _fileProvider, _stringLocalizer, _newCertGeneratorService);

            using WaitDialogContainer wdc = new();
            var cardInfo = await _pluginsHelper.SelectCardAsync(wdc);

            if(cardInfo is null)
            {
                _logger.LogWarning("No card selected");
                return null;
            }

            // This dialog opens only once a card is chosen; the generator reopens it if closed and
            // sets its message again while the process runs.
            using var waitDialog = await _dialogManager.ShowDisposableWaitDialogAsync(dialog =>
            {
                dialog.Title = _stringLocalizer[nameof(Strings.CreateRequestCommonPlugin_ExecuteAsync_PleaseWait)];
                dialog.Message = _stringLocalizer[nameof(Strings.CreateRequestCommonPlugin_ExecuteAsync_NewCertIsRunning)];
            });

            // Throws NewCertGeneratorException when the service reports any status other than Ok;
            // a null result means no request file was written, as after a cancelled run.
            var request = await baseGenerator.CreateRequestUsingNewCertAsync(
                configure: c =>
                {
                    c.SpecificConfigFileName = FILE_NAME_CONFIG;
                    c.CardReaderName = cardInfo.ReaderName;
                }, waitDialog);

            return request;
        }
    }
}
