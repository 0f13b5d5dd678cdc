/*
 * Creates a request for a qualified certificate on a smart card the user picks, either as a first
 * request through the external generator with the qualified configuration file or as a renewal of
 * an existing certificate. ExecuteAsync selects the card through a WaitDialogContainer. If renewal
 * is enabled in RenewCertificateFromRaInPluginsOptions at that moment, it reopens the container's
 * dialog, loads the card and lets the facade ask whether to renew or start fresh. The dialog
 * result picks the branch: a first request goes to BaseRequestGenerator, a renewal goes through a
 * card check and the facade, and a cancellation returns null.
 */
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Models.SmartCards;
using ZALBERIO.Abstractions.Services.NewCertGenerator;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.Services.SmartCards;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Guard;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using NewCertCreateRequestPlugin.Resources;
using NewCertCreateRequestPlugin.Utils;

namespace NewCertCreateRequestPlugin
{
    /// <summary>
    /// Ra in plugin that is using NewCert to create requests - for qualified certificates
    /// </summary>
    public class TORTARIOCreateQualifiedRequestPlugin : RaInPlugin
    {
        private readonly ILogger<TORTARIOCreateQualifiedRequestPlugin> _logger;
        private readonly INewCertGeneratorService _newCertGeneratorService;
        private readonly IFileProvider _fileProvider;
        private readonly ISmartCardProvider _smartCardProvider;
        private readonly ICertificateRequestCreationFacade _pluginsHelper;
        /// <summary>
        /// Read through CurrentValue on each run, so a changed IsEnabled takes effect on the next
        /// ExecuteAsync without recreating the plugin.
        /// </summary>
        private readonly IOptionsMonitor<RenewCertificateFromRaInPluginsOptions> _renewOptions;
        private readonly IStringLocalizer _stringLocalizer;

        /// <summary>
        /// Name of the client configuration file from ClientConfigurations folder
        /// </summary>
        private const string FILE_NAME_CONFIG = "Config_TORTARIO_colnik_qualified.json";

        public TORTARIOCreateQualifiedRequestPlugin(
            ILogger<TORTARIOCreateQualifiedRequestPlugin> logger,
            IStringLocalizerFactory stringLocalizerFactory,
            INewCertGeneratorService newCertGeneratorService,
            IFileProvider fileProvider,
            ISmartCardProvider smartCardProvider,
            ICertificateRequestCreationFacade pluginsHelper,
            IOptionsMonitor<RenewCertificateFromRaInPluginsOptions> renewOptions)
        {
            _logger = logger;
            _newCertGeneratorService = newCertGeneratorService;
            _fileProvider = fileProvider;
            _smartCardProvider = smartCardProvider;
            _pluginsHelper = pluginsHelper;
            _renewOptions = renewOptions;
            _stringLocalizer = stringLocalizerFactory.Create(typeof(Strings).FullName, typeof(Strings).Assembly);
        }

        public override RaInPluginType Section => RaInPluginType.CreateRequest;

        public override string Id => nameof(TORTARIOCreateQualifiedRequestPlugin);

        public override string ResxAssemblyName => typeof(Strings).Assembly.FullName!;

        public override string ResxDictionaryName => typeof(Strings).FullName!;

        /// <summary>
        /// Resolves to "TORTARIOCreateQualifiedRequestPlugin_PluginNameText". The suffix differs
        /// from the common plugin's key.
        /// </summary>
        public override string UiActionResxKey => nameof(TORTARIOCreateQualifiedRequestPlugin) + "_" + "PluginNameText";

        public override string? UiDescriptionResxKey => null;

        /// <summary>
        /// Executes creating request process using NewCert - qualified certificate configuration
        /// </summary>
        public override async Task<RaInData?> ExecuteAsync()
        {
            _logger.LogInformation("Create Request using NewCert called - common newcert configuration");
            // The plugin's own logger is passed in, so generator entries appear under this
            // plugin's category rather than BaseRequestGenerator's.
            BaseRequestGenerator baseGenerator = new(_logger, _fileProvider, _stringLocalizer, _newCertGeneratorService);

            _logger.LogInformation("Getting present smart cards");

            using WaitDialogContainer wdc = new();
            // The same container is used for card selection, the renewal choice and the first
            // request, so a single wait dialog can span the whole run.
            var selectedCard = await _pluginsHelper.SelectCardAsync(wdc);
            if (selectedCard is null)
            {
                _logger.LogInformation("No card selected");
                return null;
            }

            // Defaults to a first request, so with renewal disabled the flow goes straight to the
            // generator without reading the card or showing the renew-or-first choice.
            CertificateRenewalDialogResult dialogResult = new CertificateRenewalDialogResult.InitialCertificate();
            if (_renewOptions.CurrentValue.IsEnabled)
            {
                // Reopens the container's dialog if card selection left it closed, so a wait
                // indicator shows while the card is read.
                await wdc.ReopenIfClosedAsync();

                var card = await _smartCardProvider.GetSmartCardAsync(selectedCard);
                // OrThrow turns a null card into an ArgumentNullException whose parameter name is
                // "card", which ends the run.
                dialogResult = await _pluginsHelper.SelectRenewalCertificateOrFirstCertificateAsync(card.OrThrow());
            }

            // Any dialog result other than the three handled kinds throws
            // InvalidOperationException, so a new result kind has to be added here to be
            // supported.
            RaInData? result = dialogResult switch
            {
                CertificateRenewalDialogResult.InitialCertificate => await CreateFirstRequestAsync(baseGenerator, wdc.Dialog, selectedCard),
                CertificateRenewalDialogResult.RenewCertificate cert => await CreateRenewalRequestAsync(_pluginsHelper, cert.CertiticateToRenew, selectedCard, wdc),
                CertificateRenewalDialogResult.Cancelled => null,
                _ => throw new InvalidOperationException()
            };

            return result;
        }

        /// <summary>
        /// Passes the dialog of the container used for card selection, so the generator reopens and
        /// updates that same dialog.
        /// </summary>
        private static Task<RaInData?> CreateFirstRequestAsync(BaseRequestGenerator baseGenerator, IWaitDialog waitDialog, NamedSmartCard selectedCard)
        {
            return baseGenerator.CreateRequestUsingNewCertAsync(
                configure: c =>
                {
                    c.SpecificConfigFileName = FILE_NAME_CONFIG;
                    c.CardReaderName = selectedCard.ReaderName;
                }, waitDialog);
        }

        /// <summary>
        /// Unlike the first-request path, this path uses neither BaseRequestGenerator nor the
        /// qualified configuration file; the facade builds the renewal request from the
        /// certificate's decimal serial number and the card.
        /// </summary>
        private static Task<RaInData?> CreateRenewalRequestAsync(ICertificateRequestCreationFacade helper, TalnevoCertificate certificate, SmartCardInfo card, WaitDialogContainer wdc)
        {
            // A card that fails the client renewal check stops the run with a SecurityViolationException
            // before any request exists.
            if (!helper.IsCardAllowedForRenewal(card, checkForOperator: false))
            {
                throw new SecurityViolationException(SecurityViolationCode.RenewalWithWrongCardDetected);
            }

            // The facade's task is returned as is, so its result, null or data, becomes the result
            // of ExecuteAsync.
            return helper.CreateRenewalRequestAsync(
                wdc: wdc,
                certificateSerialNumber: certificate.SerialNumberDec,
                card: card);
        }
    }
}
