/*
 * Renews the logged-in operator's own certificate, fixing Context to Operator so the base class
 * reads the card from the operator reader. Before the permission check it asks whether the card is
 * to be changed, requires an authenticated session, and records the operator certificate serial
 * number for the facade. When the facade hands back the request file and a card change was chosen,
 * it asks for the old login card again and throws a security violation if another card is
 * inserted. These security exceptions pass through the base class's ExecuteAsync to its caller.
 */
using System.IO;
using System.Threading.Tasks;
using ZALBERIO.Guard;
using Microsoft.Extensions.Logging;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.SmartCards;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Abstractions.Services.SmartCards;

namespace NewCertCreateRequestPlugin.Renewal;

public class OperatorCertificateRenewalPlugin : CreateRenewalRequestPluginBase
{
    private readonly ILogger<OperatorCertificateRenewalPlugin> _logger;
    private readonly IAuthenticationStateProvider _authenticationStateProvider;
    private readonly ISmartCardRequestingService _smartCardRequestor;
    /// <summary>
    /// Stored in OnExecutingAsync and read later in OnGettingRequestAsync, so it is null until the
    /// first hook has run.
    /// </summary>
    private AuthenticationState _authenticationState;

    public OperatorCertificateRenewalPlugin(
        ILogger<OperatorCertificateRenewalPlugin> logger,
        ITalnevoDialogManager dialogManager, IStringLocalizerFactory stringLocalizerFactory, 
        ISmartCardProvider cardProvider, IFileProvider fileProvider,
        ICertificateRequestCreationFacade helper,
        IAuthenticationStateProvider authenticationStateProvider,
        ISmartCardRequestingService smartCardRequestor)
        : base(logger, dialogManager, stringLocalizerFactory, cardProvider, fileProvider, helper)
    {
        _logger = logger;
        _authenticationStateProvider = authenticationStateProvider;
        _smartCardRequestor = smartCardRequestor;
        Id = nameof(OperatorCertificateRenewalPlugin);
        UiActionResxKey = "OperatorCertificateRenewalPlugin_UiActionText";
        // Fixed at construction, which makes the base class use the operator reader and operator
        // mode.
        Context = RenewalContext.Operator;
    }

    public override string Id { get; }
    public override string UiActionResxKey { get; }
    internal sealed override RenewalContext Context { get; }

    protected override async Task OnExecutingAsync(SmartCardInfo card)
    {
        // The answer decides both the base class's permission bypass and whether
        // OnGettingRequestAsync demands the old card.
        ChangeCard = await _dialogManager.ShowQuestionDialogAsync(_stringLocalizer["ClientCertificateRenewalPlugin_OnExecutingAsync_ChangeCard"],
            _stringLocalizer["ClientCertificateRenewalPlugin_OnExecutingAsync_DoYouWantToChangeCardOnRenewal"],
            _stringLocalizer["Dialog_Yes"], _stringLocalizer["Dialog_No"]);

        AuthenticationState auth = _authenticationStateProvider.GetAuthenticationState();
        if (!auth.IsAuthenticated)
        {
            // Thrown out of the hook, this passes through the base catch and aborts the whole
            // renewal.
            throw new SecurityViolationException(SecurityViolationCode.NotAuthenticated);
        }

        _authenticationState = auth;
        // The qualified certificate is preferred: if it is null, the commercial certificate's
        // decimal serial number is used instead.
        OperatorCertificateSerialNumber = auth.CertificatePair.QualifiedCertificate?.SerialNumberDec ?? auth.CertificatePair.CommercialCertificate.SerialNumberDec;
    }
    
    protected override async Task OnGettingRequestAsync(FileInfo reqFile)
    {
        // Without a card change nothing is checked here, and the request goes ahead on the card
        // already read.
        if (ChangeCard)
        {
            _logger.LogInformation("Requesting previous operator card that was used for login");
            using var wdc = new WaitDialogContainer();
            NamedSmartCard smartCard = await _smartCardRequestor.RequestOldOperatorCardInReaderAsync(
                _authenticationState.OrThrow().EnsureAuthenticated().SmartCard.OrThrow().CardNumber, 
                wdc);

            // Cards are compared as SmartCardInfo; a match with the card used at login lets the
            // request go ahead.
            if ((SmartCardInfo)smartCard == (SmartCardInfo)_authenticationState?.SmartCard)
            {
                _logger.LogInformation("Previous operator card was successfully requested");
                return;
            }

            // Any other inserted card is treated as a different user and the renewal is stopped
            // with a security violation.
            if ((SmartCardInfo)smartCard != (SmartCardInfo)_authenticationState!.SmartCard)
            {
                _logger.LogCritical("Operator did not insert previous card used for login -> throwing exception");
                throw new SecurityViolationException(SecurityViolationCode.UserIsNotTheSameAsRequested);
            }

            _logger.LogInformation("Previous operator card was successfully requested");
        }
    }
}
