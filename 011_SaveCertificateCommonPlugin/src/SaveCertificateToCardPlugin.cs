using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.SmartCards;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.Services.SmartCards;
using ZALBERIO.Abstractions.UI;
using ValleTra.Abstractions;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using ZALBERIO;
using ZALBERIO.Guard;

namespace SaveCertificateCommonPlugin;

[SuppressMessage("ReSharper", "InconsistentNaming")]
public sealed class SaveCertificateToCardPlugin : RaOutPlugin
{
    private readonly ILogger<SaveCertificateToCardPlugin> _logger;
    private readonly ISmartCardProvider _smartCardProvider;
    private readonly ITalnevoDialogManager _dialogManager;
    private readonly IStringLocalizerFactory _stringLocalizerFactory;
    private readonly ICertificateService _certificateService;
    private readonly IAuthenticationStateProvider _authenticationStateProvider;
    private readonly IAuthService _authService;
    private readonly ISmartCardRequestingService _smartCardRequestor;
    private readonly IStringLocalizer _stringLocalizer;

    public SaveCertificateToCardPlugin(ILogger<SaveCertificateToCardPlugin> logger, ISmartCardProvider smartCardProvider,
                                       ITalnevoDialogManager dialogManager, IStringLocalizerFactory stringLocalizerFactory,
                                       ICertificateService certificateService, IAuthenticationStateProvider authenticationStateProvider,
                                       IAuthService authService, ISmartCardRequestingService smartCardRequestor)
    {
        _logger = logger;
        _smartCardProvider = smartCardProvider;
        _dialogManager = dialogManager;
        _stringLocalizerFactory = stringLocalizerFactory;
        _certificateService = certificateService;
        _authenticationStateProvider = authenticationStateProvider;
        _authService = authService;
        _smartCardRequestor = smartCardRequestor;
        // This uses the same resource as ResxDictionaryName, so UI keys and dialog text resolve
        // from one place.
        _stringLocalizer =
            stringLocalizerFactory.Create(typeof(Resources.Strings).FullName, typeof(Resources.Strings).Assembly);
    }

    /// <summary>
    /// The class name serves both as the plugin id and as the prefix of its resource keys.
    /// </summary>
    public override string Id => nameof(SaveCertificateToCardPlugin);

    public override string ResxAssemblyName => typeof(Resources.Strings).Assembly.FullName;
    public override string ResxDictionaryName => typeof(Resources.Strings).FullName;

    public override string UiActionResxKey => $"{nameof(SaveCertificateToCardPlugin)}_SaveCertificateOnCard";
    public override string? UiDescriptionResxKey => null;

    /// <summary>
    /// The plugin opens and hides its own wait dialog, so the host does not show one.
    /// </summary>
    public override bool RequiresWaitDialog => false;
    public override string? WaitDialogTitleResxKey => $"{nameof(Resources.Strings.SaveCertificateToFilePlugin_PleaseWait)}";

    public override string?
        WaitDialogMessageResxKey => $"{nameof(Resources.Strings.SaveCertificateToFilePlugin_SavingCertificatesToFile)}";

    public override string? WaitDialogResxAssemblyName => typeof(Resources.Strings).Assembly.FullName;
    public override string? WaitDialogResxDictionaryName => typeof(Resources.Strings).FullName;

    public override async Task<RaOutResult> ExecuteAsync(RequestModel mainContext)
    {
        try
        {
            if (mainContext.IsOperatorRenewal && mainContext.IsRenewalWithCardChange)
            {
                var opraRenewalResult = await SaveOpraRenewalCertificateAsync(mainContext);
                // On success SaveOpraRenewalCertificateAsync returns Results.Ok through the
                // implicit conversion, so Error holds Ok and HandleErrorResultAsync maps it to
                // Ok. This branch returns before the wait dialog below is created, but the
                // finally block still hides any wait dialog.
                return await HandleErrorResultAsync(opraRenewalResult.Error, mainContext.DortelorCardNumber);
            }

            using var dialog = await _dialogManager.ShowDisposableWaitDialogAsync(x =>
            {
                x.Title = _stringLocalizer["SaveCertificateToFilePlugin_PleaseWait"];
                x.Message = _stringLocalizer[$"{nameof(SaveCertificateToCardPlugin)}_{nameof(ExecuteAsync)}_LoadingSmartCards"];
            });

            var cardRes = await TryGetSmartCardAsync(mainContext, dialog);

            if (!cardRes.IsSuccess)
                return await HandleErrorResultAsync(cardRes, mainContext.DortelorCardNumber);

            // Reopen wait dialog if it was closed during reader selection or smart card selection
            if (!dialog.IsOpened)
                await dialog.TryReopenAsync();

            // The saving message is set only after a card is chosen, replacing the loading text.
            SetSavingCertificateDialogMessage(mainContext, dialog);
            var result = await ImportCertificatesAsync(cardRes.Value, mainContext);
            return await HandleErrorResultAsync(result, mainContext.DortelorCardNumber);
        }
        catch (SecurityViolationException)
        {
            throw;
        }
        catch (Exception e)
        {
            _logger.LogError(e,
                "Request {CaRequestId} | An error occured while saving certificate to smart card",
                mainContext.MasterRequest.RequestInfo.CaRequestId);

            // Any other exception, including the type checks in ImportCertificatesAsync, ends in
            // this question. Yes returns Retry and No returns Cancel.
            var choice = await _dialogManager.ShowQuestionDialogAsync(_stringLocalizer["Error"],
                _stringLocalizer["Dialog_Yes"], _stringLocalizer["Dialog_No"],
                _stringLocalizer[$"{nameof(SaveCertificateToCardPlugin)}_{nameof(ExecuteAsync)}_ErrorWhileSavingCertificatesOnSmartCard"],
                new StyleableString(e.Message, StyleableString.FontWeight.Bold));

            // Try again
            return choice ? RaOutResult.Retry : RaOutResult.Cancel;
        }
        finally
        {
            // This runs on every exit path, including the retry and rethrow paths, so no wait
            // dialog stays visible after the plugin returns.
            _dialogManager.HideWaitDialog();
        }
    }

    private void SetSavingCertificateDialogMessage(RequestModel mainContext, IWaitDialog dialog)
    {
        // The singular message is used when only the main certificate will be written, and the
        // plural one when secondary certificates follow.
        if (mainContext.SlaveRequests.Count == 0)
        {
            dialog.Message = _stringLocalizer[$"{nameof(SaveCertificateToCardPlugin)}_{nameof(ExecuteAsync)}_SavingCertificateOnSmartCard"];
            return;
        }

        dialog.Message = _stringLocalizer[$"{nameof(SaveCertificateToCardPlugin)}_{nameof(ExecuteAsync)}_SavingCertificatesOnSmartCard"];
    }

    private async Task<Result<NamedSmartCard, Results>> TryGetSmartCardAsync(RequestModel req,
        IWaitDialog waitDialog)
    {
        NamedSmartCard card;
        if (req.DortelorCardNumber.IsNullOrEmpty())
        {
            _logger.LogInformation(
                "Request {CaRequestId} | DortelorCardNumber is not set in the request data, prompting operator to select smart card from connected cards",
                req.MasterRequest.RequestInfo.CaRequestId);

            var cards = await GetConnectedCardsAsync(req.IsOperatorRenewal);
            if (cards.Count == 0)
            {
                _logger.LogError("Request {CaRequestId} | No smart cards found in connected readers",
                    req.MasterRequest.RequestInfo.CaRequestId);

                return Results.CardNotFound;
            }
            else if (cards.Count == 1)
            {
                card = cards[0];
            }
            else
            {
                card = await SelectSmartCardAsync(req.MasterRequest.RequestInfo.CaRequestId.OrThrow(), cards);
                if (card == null)
                {
                    _logger.LogError("Request {CaRequestId} | Operator cancelled smart card selection dialog",
                        req.MasterRequest.RequestInfo.CaRequestId);
                    return Results.CardNotSelected;
                }

                // After searching users inserted smart card wait dialog is closed
                await waitDialog.TryReopenAsync();
            }
        }
        else
        {
            _logger.LogInformation("Request {CaRequestId} | Searching for smart card with number {CardNumber}",
                req.MasterRequest.RequestInfo.CaRequestId, req.DortelorCardNumber);

            var connectedCard = await GetConnectedCardsAsync(req.IsOperatorRenewal);
            // The number must match exactly. If several connected cards share it, the first one
            // found wins.
            card = connectedCard.FirstOrDefault(x => x.CardNumber == req.DortelorCardNumber);

            if (card == null)
            {
                _logger.LogError(
                    "Request {CaRequestId} | Smart card with number {CardNumber} not found in connected cards",
                    req.MasterRequest.RequestInfo.CaRequestId, req.DortelorCardNumber);

                return Results.CardNotFound;
            }
        }

        return card;
    }

    private async Task<NamedSmartCard?> SelectSmartCardAsync(string? caReqeustId,
        IReadOnlyList<NamedSmartCard> cards)
    {
        _logger.LogInformation(
            "Request {CaRequestId} | Prompting operator to select smart card from these connected cards: {ConnectedCards}", caReqeustId, cards);

        var selectedCard = await _dialogManager.ShowSelectSmartCardDialogAsync(cards,
            _stringLocalizer[$"{nameof(SaveCertificateToCardPlugin)}_{nameof(SelectSmartCardAsync)}_SelectSmartCard"],
            _stringLocalizer[$"{nameof(SaveCertificateToCardPlugin)}_{nameof(SelectSmartCardAsync)}_SelectSmartCardWhereToSaveCertificate"],
            _stringLocalizer["Dialog_Cancel"],
            _stringLocalizer["Dialog_Select"]);
        return selectedCard;
    }

    private async Task<IReadOnlyList<NamedSmartCard>> GetConnectedCardsAsync(bool operatorRenewal = false)
    {
        // In operator-renewal mode only the card in the operator reader is considered. If no card
        // is present, an empty list is returned.
        if (operatorRenewal)
        {
            var oper = await _smartCardProvider.GetNamedCardAsync(_smartCardProvider.OperatorReaderName);
            return oper is not null ? new[] { oper } : Array.Empty<NamedSmartCard>();
        }

        // Otherwise the operator's own reader is excluded, so the operator card is offered or chosen
        // as the target only for an operator renewal.
        return (await _smartCardProvider.GetPresentSmartCardsAsync(false))
                                        .Where(x => x.ReaderName != _smartCardProvider.OperatorReaderName).ToList();
    }

    /// <summary>
    /// Function imports request certificates to a card and returns error if it was unsuccessful at any point.
    /// </summary>
    /// <param name="card">SmartCard on which to save certificates</param>
    /// <param name="req">Model containing request certificates</param>
    /// <returns>Error if it was unsuccessful else Ok</returns>
    private async Task<Results> ImportCertificatesAsync(NamedSmartCard card, RequestModel req)
    {
        _logger.LogInformation(
            "Request {CaRequestId} | Importing certificate to smart card with number {CardNumber}",
            req.MasterRequest.RequestInfo.CaRequestId, req.DortelorCardNumber);

        // Only issued requests carry a certificate. Any other type throws, and ExecuteAsync
        // catches it and offers a retry.
        if (req.MasterRequest.RequestInfo is not IssuedCaRequest masterRequest)
        {
            _logger.LogError(
                "Request {CaRequestId} | Request.MasterRequest.RequestInfo is not of type {RequestType}, request model dump: {RequestModel}",
                req.MasterRequest.RequestInfo.CaRequestId, nameof(IssuedCaRequest),
                req.ToAnonymizedJson());
            throw new InvalidOperationException($"MasterRequest.RequestInfo is not of type {nameof(IssuedCaRequest)}");
        }

        // Import main security device
        if (!await ImportCertToCard(card, masterRequest))
        {
            _logger.LogError(
                "Request {CaRequestId} | Certificate was not imported to smart card with number {CardNumber}",
                req.MasterRequest.RequestInfo.CaRequestId, card.CardNumber);
            return Results.CertNotImported;
        }

        // Import auxiliary certificates to the card
        foreach (var (slaveReq, index) in req.SlaveRequests.WithIndex())
        {
            if (slaveReq.RequestInfo is not IssuedCaRequest slaveRequest)
            {
                _logger.LogError(
                    "Request {CaRequestId} | Request.SlaveRequests[{Index}].RequestInfo is not of type {RequestType}, request model dump: {RequestModel}",
                    req.MasterRequest.RequestInfo.CaRequestId, index, nameof(IssuedCaRequest),
                    req.ToAnonymizedJson());
                throw new InvalidOperationException($"SlaveRequests[{index}].RequestInfo is not of type {nameof(IssuedCaRequest)}");
            }

            if (!await ImportCertToCard(card, slaveRequest))
            {
                _logger.LogError(
                    "Request {CaRequestId} | Certificate for issued request {SlaveCaRequestId} was not imported to smart card with number {CardNumber}",
                    req.MasterRequest.RequestInfo.CaRequestId, slaveReq.RequestInfo.CaRequestId, card.CardNumber);
                return Results.CertNotImported;
            }
        }

        return Results.Ok;
    }

    private async Task<RaOutResult> HandleErrorResultAsync(Results err, string? cardNumber)
    {
        switch (err)
        {
            case Results.Ok:
                return RaOutResult.Ok;
            // Failed imports and missing cards ask the operator whether to retry. CardNotSelected
            // falls to the default case and ends with Cancel and no prompt.
            case Results.CertNotImported:
            {
                var choice = await _dialogManager.ShowQuestionDialogAsync(
                    _stringLocalizer[$"{nameof(SaveCertificateToCardPlugin)}_HadnleErrorResultAsync_CouldNotSaveCertificate"],
                    _stringLocalizer[$"{nameof(SaveCertificateToCardPlugin)}_HadnleErrorResultAsync_CouldNotSaveCertificateToSmartCard"],
                    _stringLocalizer["Dialog_Yes"], _stringLocalizer["Dialog_No"]);

                return choice ? RaOutResult.Retry : RaOutResult.Cancel;
            }
            case Results.CardNotFound:
            {
                var choice = await _dialogManager.ShowQuestionDialogAsync(
                    _stringLocalizer[$"{nameof(SaveCertificateToCardPlugin)}_HadnleErrorResultAsync_SmartCardNotFound"],
                    _stringLocalizer[$"{nameof(SaveCertificateToCardPlugin)}_HadnleErrorResultAsync_SmartCardWithNumberNotFound",
                                     cardNumber.IsNullOrEmpty() ? " " : " (" + cardNumber + ") "],
                    _stringLocalizer["Dialog_Yes"], _stringLocalizer["Dialog_No"]);

                return choice ? RaOutResult.Retry : RaOutResult.Cancel;
            }
            default:
                return RaOutResult.Cancel;
        }
    }

    /// <summary>
    /// Function imports certificate to provided smart card.
    /// </summary>
    /// <param name="card">SmartCard to import certificate to</param>
    /// <param name="request">Request containing certificate to be imported</param>
    /// <returns>True if certificate import was successful, false otherwise</returns>
    private Task<bool> ImportCertToCard(NamedSmartCard card, IssuedCaRequest request)
    {
        byte[] rawData = request.IssuedCertificate.RawData;
        // The issuer may be null, and then a null Icf is passed to the import.
        var issuer = _certificateService.GetIssuer(request.IssuedCertificate.AuthorityKeyIdentifier.OrThrow());

        return _smartCardProvider.ImportCertificateAsync(card, rawData, issuer?.Icf);
    }

    /// <summary>
    /// Function saves certificate for <see cref="RequestType.OperatorRenewal"/> or <see cref="RequestType.WorkflowOperatorInitiatedRenewal"/>
    /// and <see cref="RequestFlags.IsRenewalWithCardChange"/> requests. First calls <see cref="ISmartCardRequestingService.RequestNewOperatorCardInReaderAsync"/>
    /// and waits for operator to insert new operator card, then calls <see cref="ISmartCardRequestingService.RequestOldOperatorCardInReaderAsync"/> and
    /// waits for operator to insert old operator card back in the reader.
    /// </summary>
    /// <param name="request">OperatorRenewal or WorkflowOperatorInitiatedRenewal request</param>
    /// <returns>Results.Ok if saving was successful, error result otherwise</returns>
    /// <exception cref="SecurityViolationException">If operator cancels old operator card requested inside this function (forcing DortelorAuth to log operator out)</exception>
    private async Task<Result<Results>> SaveOpraRenewalCertificateAsync(RequestModel request)
    {
        // This code is reported when the old operator card is not put back in the reader.
        const SecurityViolationCode securityViolation = SecurityViolationCode.IncorrectOperatorCard;

        _logger.LogInformation("Request {CaRequestId} | Saving operator renewal certificate to smart card",
                               request.MasterRequestCaId);
        // This method swaps cards in the operator reader. That is valid only for an operator
        // renewal that includes a card change.
        if (!request.IsOperatorRenewal || !request.IsRenewalWithCardChange)
            throw new InvalidOperationException(
                "This method should be only called for saving certificate for OPRA renewal with card change!");

        _logger.LogInformation(
                               "Request {CaRequestId} | Requesting operator to insert smart card {CardNumber} to operator reader",
                               request.MasterRequestCaId, request.DortelorCardNumber);

        // This container owns the wait dialogs of the card requests and is disposed when the
        // method exits.
        using var wdc = new WaitDialogContainer();

        var card =
            await _smartCardRequestor.RequestNewOperatorCardInReaderAsync(
                request.DortelorCardNumber.OrThrow($"Renewal request for operator certificate has no {nameof(request.DortelorCardNumber)} set!"), wdc);

        // If new operator card is null, operator cancelled the request for the new operator card
        if (card is null)
        {
            _logger.LogError("Request {CaRequestId} | Operator cancelled smart card selection dialog",
                             request.MasterRequestCaId);
            return Results.CardNotSelected;
        }

        // After searching users inserted smart card wait dialog is closed
        await wdc.ReopenIfClosedAsync();

        // Operator inserted new operator card so we change card description
        if (wdc.Dialog is not null)
            SetSavingCertificateDialogMessage(request, wdc.Dialog);


        /*
         * Certificates are imported to the new operator card, after which the old operator card is requested
         * back in the reader whether the import succeeded or not.
         */
        Exception? importException = null;
        // importRes is only read after the try succeeds. If the import throws, the finally block
        // still runs, so the old operator card is requested back even after a failed or thrown
        // import.
        Results importRes;
        try
        {
            importRes = await ImportCertificatesAsync(card, request);
        }
        catch (Exception e)
        {
            // The exception is stored before rethrowing so that the finally block can attach it if
            // the old card is not returned.
            importException = e;
            throw;
        }
        finally
        {
            //Request old operator card from operator
            _logger.LogInformation(
                                   "Request {CaRequestId} | Requesting old operator card with number {CardNumber}",
                                   request.MasterRequestCaId, card?.CardNumber);

            // From here on, card holds the old operator card, not the new one. The number
            // requested is taken from the card of the current authenticated session.
            card = await _smartCardRequestor.RequestOldOperatorCardInReaderAsync(
                _authenticationStateProvider.GetAuthenticationState()
                                            .EnsureAuthenticated().SmartCard
                                            .OrThrow().CardNumber, wdc);

            // If old operator card is null, operator just flashes the new one to the reader and cancels execution, logs him out
            if (card == null)
            {
                _logger.LogCritical(
                                    "Request {CaRequestId} | Operator cancelled smart card selection dialog. " +
                                    "This is critical state as the smart card used for authentication has been changed, performing logout!",
                                    request.MasterRequestCaId);
                // An exception thrown from finally replaces the one already in flight. The import
                // failure is kept as the inner exception here so it is not lost. The
                // SecurityViolationException passes through ExecuteAsync unchanged, so the operator gets
                // no retry prompt.
                throw new SecurityViolationException(securityViolation, importException);
            }
        }

        // Return errors
        if (importRes != Results.Ok)
        {
            _logger.LogError(
                             "Request {CaRequestId} | Certificate was not imported to smart card with number {CardNumber}",
                             request.MasterRequestCaId, card?.CardNumber);
            return importRes;
        }

        return Results.Ok;
    }

    private enum Results
    {
        /// <summary>
        /// Ok must stay 0. A Result built from a value leaves Error at its default, and for this
        /// enum that default is Ok.
        /// </summary>
        Ok = 0,
        CardNotFound,
        CardNotSelected,
        CertNotImported
    }

    /// <summary>
    /// Success is decided only by Value being non-null. The error constructor leaves Value at
    /// default, which is null for reference types such as NamedSmartCard.
    /// </summary>
    private readonly struct Result<TResult, TError>
    {
        public TResult? Value { get; }
        public TError? Error { get; }
        public bool IsSuccess => Value is not null;

        public Result(TResult value)
        {
            Error = default;
            Value = value;
        }

        public Result(TError error)
        {
            Value = default;
            Error = error;
        }

        public static implicit operator Result<TResult, TError>(TResult value) => new(value);
        public static implicit operator Result<TResult, TError>(TError error) => new(error);

        /// <summary>
        /// These conversions let a Result be passed wherever a Results or a NamedSmartCard is
        /// expected.
        /// </summary>
        public static implicit operator TError?(Result<TResult, TError> res)
            => res.Error;

        public static implicit operator TResult?(Result<TResult, TError> res)
            => res.Value;
    }

    /// <summary>
    /// Success here means Error is null. The parameterless constructor and Ok leave Error at its
    /// default.
    /// </summary>
    private class Result<TError>
    {
        public TError? Error { get; private set; }
        public bool IsSuccess => Error is null;

        public Result(TError error)
        {
            Error = error;
        }

        public Result() { }

        public static implicit operator Result<TError>(TError error) => new(error);
        public static Result<TError> Ok<TEr>() => new();
    }
}
