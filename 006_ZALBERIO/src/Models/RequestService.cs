/*
 * Maps a certificate request's workflow state to the route of the screen that handles it, for
 * moving forward, moving back, or jumping to a chosen step. The three route methods read the same
 * RequestModel fields (ActualState, IsRenewal, SelectedPayParent, Id) and the SellHardware feature
 * flag, so a change to the step order must be made in all three to keep forward and back
 * navigation mirror images of each other. A step's action state and its completed state map to the
 * same screen. The constructor only forwards its dependencies to the base service.
 */
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.PayParent;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Core.Services.Request;
using ZALBERIO.Core.Services.Request.Parsers;
using ZALBERIO.Infrastructure.Repositories.Request;
using ZALBERIO.ViewModels;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;

namespace ZALBERIO.Models
{
    /// <summary>
    /// Overrides only the three route methods of the core request service; everything else is
    /// inherited from the base class.
    /// </summary>
    public class RequestService : Core.Services.Request.RequestService
    {
        /// <summary>
        /// Takes the same dependencies as the base constructor and forwards all of them in the same
        /// order; the logger is typed for the base class, not this subclass.
        /// </summary>
        public RequestService(
            ILogger<Core.Services.Request.RequestService> log,
            IRequestRepository reqRepository,
            IOptionsMonitor<RequestServiceOptions> options,
            IRequestParsingService requestParsingService,
            IPKCS10Parser pkcs10Parser,
            DorteLorForRaService caForRaService,
            IOptionsMonitor<ZALBERIO.Abstractions.Models.Configuration.Features> features,
            ICertificateRequestValidationService certificateRequestValidationService,
            TimeProvider timeProvider)
            : base(log, reqRepository, options, requestParsingService, pkcs10Parser, caForRaService, features, certificateRequestValidationService, timeProvider)
        {
        }

        /// <summary>
        /// Reads CurrentValue on every access, so a change to the Features options seen by the
        /// monitor affects the next route computed without recreating the service.
        /// </summary>
        private ZALBERIO.Abstractions.Models.Configuration.Features F => _features.CurrentValue;

        /// <summary>
        /// Returns the route where the user continues with request r, chosen by ActualState and
        /// then by IsRenewal, SelectedPayParent and the SellHardware flag. The checks run in
        /// workflow order and the first match returns. Example: a request in
        /// FillData_PaymentSelected still returns SelectPaymentType, because a completed step
        /// reopens its own screen rather than the next one.
        /// </summary>
        public override string GetNextRoute(RequestModel r)
        {
            if (r.ActualState == RequestStep.UnknownRequestType)
            {
                _logger.LogDebug("Request {CaRequestId} | Request is in UnknownRequestType state. Should select request type...", r.MasterRequestCaId);
                return Routes.Request.SelectRequestType(r.Id);
            }

            // Created has no screen of its own and starts on the validation screen.
            if (r.ActualState == RequestStep.Created || r.ActualState == RequestStep.Validate || r.ActualState == RequestStep.Validated)
            {
                _logger.LogDebug("Request {CaRequestId} | Request is in Validate/Validated state. Validation should be performed...", r.MasterRequestCaId);
                return Routes.Request.ValidateRequest(r.Id);
            }

            if (r.ActualState == RequestStep.FillData_SelectPayParent || r.ActualState == RequestStep.FillData_PayParentSelected)
            {
                _logger.LogDebug("Request {CaRequestId} | Request is in FillData_SelectPayParent/FillData_PayParentSelected state. Should select pay parent...", r.MasterRequestCaId);
                return Routes.Request.SelectPayParent(r.Id);
            }

            if (r.ActualState == RequestStep.FillData_SelectPayment || r.ActualState == RequestStep.FillData_PaymentSelected)
            {
                _logger.LogDebug("Request {CaRequestId} | Request is in FillData_SelectPayment/FillData_PaymentSelected state. Should select payment type...", r.MasterRequestCaId);
                return Routes.Request.SelectPaymentType(r.Id);
            }

            if (r.ActualState == RequestStep.FillData_SelectAdditionalHardware || r.ActualState == RequestStep.FillData_AdditionalHardwareSelected)
            {
                // With hardware sales turned off, a request found in a hardware state is logged as
                // an error and sent straight to the applicant data route instead of the hardware
                // screen.
                if (!F.SellHardware)
                {
                    _logger.LogError("Request {CaRequestId} | Request is in FillData_SellHardware/FillData_AdditionalHardwareSelected state, but feature is disabled.", r.MasterRequestCaId);
                    return Routes.Request.FillApplicantData(r.Id);
                }
                _logger.LogDebug("Request {CaRequestId} | Request is in FillData_SellHardware state. Should fill additional hardware data...", r.MasterRequestCaId);
                return Routes.Request.FillAdditionalHardwareData(r.Id);
            }

            if (r.ActualState == RequestStep.FillData_FillApplicantData || r.ActualState == RequestStep.FillData_ApplicantDataFilled)
            {
                _logger.LogDebug("Request {CaRequestId} | Request is in FillData_FillApplicantData/FillData_ApplicantDataFilled state. Should fill applicant data...", r.MasterRequestCaId);

                // Renewals replace the applicant data form with the previous certificate info
                // screen; GetPreviousRoute and GetStepRoute make the same swap.
                if (r.IsRenewal)
                    return Routes.Request.Renewal.PreviousCertificateInfo(r.Id);

                return Routes.Request.FillApplicantData(r.Id);
            }

            if (r.ActualState == RequestStep.Recapitulate)
            {
                _logger.LogDebug("Request {CaRequestId} | Request is in Recapitulate state. Should show recapitulation...", r.MasterRequestCaId);
                return ZALBERIO.ViewModels.Routes.Request.RequestRecapitulation(r.Id);
            }

            // Protocol printing or signing and sending the request share one screen choice, made
            // by the kind of pay parent.
            if (r.ActualState == RequestStep.PrintSignProtocol || r.ActualState == RequestStep.PrintSignProtocol_PrintedOrSignedProtocol
                || r.ActualState == RequestStep.PrintSignProtocol_FilledAttributes || r.ActualState == RequestStep.PrintSignProtocol_DownloadedPackedRequest
                || r.ActualState == RequestStep.SendRequest || r.ActualState == RequestStep.SendRequest_SentRequest)
            {
                _logger.LogDebug("Request {CaRequestId} | Request is in PrintSignProtocol/PrintedOrSignedProtocol state. Should print/sign protocol...", r.MasterRequestCaId);
                // A pay parent that is not electronic goes to printing the protocol; an electronic
                // one goes to signing and sending the request.
                if (r.SelectedPayParent.IsElectronicPayParent() == false)
                    return Routes.Request.PrintProtocolRequest(r.Id);
                return Routes.Request.SignSendRequest(r.Id);
            }

            // Every WaitForCa sub-state, including rejected or cancelled, lands on the same
            // waiting screen.
            if (r.ActualState == RequestStep.WaitForCa || r.ActualState == RequestStep.WaitForCa_CertIssued || r.ActualState == RequestStep.WaitForCa_RejectedOrCancelled || r.ActualState == RequestStep.WaitForCa_SendingRenewal)
            {
                _logger.LogDebug("Request {CaRequestId} | Request is in SendRequest/WaitForCa/CertIssued/RejectedOrCancelled state. Should send request to CA...", r.MasterRequestCaId);
                return Routes.Request.WaitForCA(r.Id);
            }

            if (r.ActualState == RequestStep.SaveCert || r.ActualState == RequestStep.SaveCert_SavedCert)
            {
                _logger.LogDebug("Request {CaRequestId} | Request is in SaveCert/SavedCert state. Should save cert...", r.MasterRequestCaId);
                return Routes.Request.SaveCert(r.Id);
            }

            // Agreement steps and Finish all map to the Finish route.
            if (r.ActualState == RequestStep.PrintSignAgreement || r.ActualState == RequestStep.PrintSignAgreement_PrintedOrSignedAgreement || r.ActualState == RequestStep.PrintSignAgreement_UploadedScansToCa || r.ActualState == RequestStep.Finish)
            {
                _logger.LogDebug("Request {CaRequestId} | Request is in PrintSignAgreement/PrintedOrSignedAgreement/Finish state. Should print/sign agreement...", r.MasterRequestCaId);
                return Routes.Request.Finish(r.Id);
            }

            // Any state not matched above falls back to the Home route.
            return Routes.Request.Home();
        }

        /// <summary>
        /// Returns the route of the step before the one GetNextRoute gives for the same state, or
        /// null when the request is at the start of the workflow and there is nowhere to go back,
        /// so callers must handle null. As in GetNextRoute, the first matching state wins and
        /// unmatched states get the Home route.
        /// </summary>
        public override string GetPreviousRoute(RequestModel r)
        {
            if (r.ActualState == RequestStep.UnknownRequestType)
            {
                _logger.LogDebug("Request {CaRequestId} | Request is in UnknownRequestType state. Cannot go back...", r.MasterRequestCaId);
                return null;
            }

            if (r.ActualState == RequestStep.Created || r.ActualState == RequestStep.Validate || r.ActualState == RequestStep.Validated)
            {
                _logger.LogDebug("Request {CaRequestId} | Request is in Validate/Validated state. Cannot go back...", r.MasterRequestCaId);
                return null;
            }

            if (r.ActualState == RequestStep.FillData_SelectPayParent || r.ActualState == RequestStep.FillData_PayParentSelected)
            {
                _logger.LogDebug("Request {CaRequestId} | Request is in FillData_SelectPayParent/FillData_PayParentSelected state. Can go back to validation...", r.MasterRequestCaId);
                // Going back from pay parent selection returns to validation; UnknownRequestType
                // is not offered as a back target.
                return Routes.Request.ValidateRequest(r.Id);
            }
                

            if (r.ActualState == RequestStep.FillData_SelectPayment || r.ActualState == RequestStep.FillData_PaymentSelected)
            {
                _logger.LogDebug("Request {CaRequestId} | Request is in FillData_SelectPayment/FillData_PaymentSelected state. Can go back to pay parent selection...", r.MasterRequestCaId);
                return Routes.Request.SelectPayParent(r.Id);
            }

            if (r.ActualState == RequestStep.FillData_SelectAdditionalHardware || r.ActualState == RequestStep.FillData_AdditionalHardwareSelected)
            {
                _logger.LogDebug("Request {CaRequestId} | Request is in FillData_SelectAdditionalHardware/FillData_AdditionalHardwareSelected state. Can go back to payment selection...", r.MasterRequestCaId);
                return Routes.Request.SelectPaymentType(r.Id);
            }

            if (r.ActualState == RequestStep.FillData_FillApplicantData || r.ActualState == RequestStep.FillData_ApplicantDataFilled)
            {
                // Renewals skip pay parent, payment and hardware when going back from applicant
                // data and return directly to validation.
                if (r.IsRenewal)
                {
                    _logger.LogDebug("Request {CaRequestId} | Request is renewal request and is in state FillData_FillApplicantData/FillData_ApplicantDataFilled, Can go back to validation...", r.MasterRequestCaId);
                    return Routes.Request.ValidateRequest(r.Id);
                }
                    

                // Without hardware sales the back route is SelectPayParent, not SelectPaymentType,
                // so with SellHardware off the payment type screen is also skipped when going
                // back.
                if (F.SellHardware)
                {
                    _logger.LogDebug("Request {CaRequestId} | Request is in FillData_FillApplicantData/FillData_ApplicantDataFilled state. Can go back to additional hardware selection...", r.MasterRequestCaId);
                    return Routes.Request.FillAdditionalHardwareData(r.Id);
                }
                else
                {
                    _logger.LogDebug("Request {CaRequestId} | Request is in FillData_FillApplicantData/FillData_ApplicantDataFilled state. Can go back to pay parent selection...", r.MasterRequestCaId);
                    return Routes.Request.SelectPayParent(r.Id);
                }
            }

            if (r.ActualState == RequestStep.Recapitulate)
            {
                // Mirrors the renewal swap in GetNextRoute: the screen before the recapitulation
                // is PreviousCertificateInfo for renewals and FillApplicantData otherwise.
                if (r.IsRenewal)
                {
                    _logger.LogDebug("Request {CaRequestId} | Request is renewal request and is in state FillData_FillApplicantData/FillData_ApplicantDataFilled, Can go back to validation...", r.MasterRequestCaId);
                    return Routes.Request.Renewal.PreviousCertificateInfo(r.Id);
                }
                    
                else
                {
                    _logger.LogDebug("Request {CaRequestId} | Request is in Recapitulate state. Can go back to applicant data...", r.MasterRequestCaId);
                    return Routes.Request.FillApplicantData(r.Id);
                }
                    
            }

            // All protocol and send states go back to the recapitulation.
            if (r.ActualState == RequestStep.PrintSignProtocol || r.ActualState == RequestStep.PrintSignProtocol_PrintedOrSignedProtocol
                || r.ActualState == RequestStep.PrintSignProtocol_FilledAttributes || r.ActualState == RequestStep.PrintSignProtocol_DownloadedPackedRequest
                || r.ActualState == RequestStep.SendRequest || r.ActualState == RequestStep.SendRequest_SentRequest)
            {
                _logger.LogDebug("Request {CaRequestId} | Request is in PrintSignProtocol/PrintedOrSignedProtocol state. Can go back to recapitulation...", r.MasterRequestCaId);
                return Routes.Request.RequestRecapitulation(r.Id);
            }
                

            if (r.ActualState == RequestStep.WaitForCa || r.ActualState == RequestStep.WaitForCa_CertIssued || r.ActualState == RequestStep.WaitForCa_RejectedOrCancelled || r.ActualState == RequestStep.WaitForCa_SendingRenewal)
            {
                // Uses the same pay parent test as the forward route to pick which of the two
                // protocol screens the request came from.
                if (r.SelectedPayParent.IsElectronicPayParent())
                {
                    _logger.LogDebug("Request {CaRequestId} | Request is in WaitForCa/WaitForCa_CertIssued/WaitForCa_RejectedOrCancelled state. Can go back to send request...", r.MasterRequestCaId);
                    return Routes.Request.SignSendRequest(r.Id);
                }
                else
                {
                    _logger.LogDebug("Request {CaRequestId} | Request is in WaitForCa/WaitForCa_CertIssued/WaitForCa_RejectedOrCancelled state and Pay Parent is not electronic. Can go back to print protocol...", r.MasterRequestCaId);
                    return Routes.Request.PrintProtocolRequest(r.Id);
                }
            }

            if (r.ActualState == RequestStep.SaveCert || r.ActualState == RequestStep.SaveCert_SavedCert)
            {
                _logger.LogDebug("Request {CaRequestId} | Request is in SaveCert/SaveCert_SavedCert state. Cann go back to wait for ca...", r.MasterRequestCaId);
                return Routes.Request.WaitForCA(r.Id);
            }

            // From agreement or finish states the user goes back to the certificate saving screen.
            if (r.ActualState == RequestStep.PrintSignAgreement || r.ActualState == RequestStep.PrintSignAgreement_PrintedOrSignedAgreement || r.ActualState == RequestStep.PrintSignAgreement_UploadedScansToCa || r.ActualState == RequestStep.Finish)
            {
                _logger.LogDebug("Request {CaRequestId} | Request is in PrintSignAgreement/PrintSignAgreement_PrintedOrSignedAgreement/Finish state. Can go back to save cert...", r.MasterRequestCaId);
                return Routes.Request.SaveCert(r.Id);
            }
                

            return Routes.Request.Home();
        }

        /// <summary>
        /// Maps a requested step, not the request's actual state, to its route, for jumping
        /// straight to a step. Unlike the other two methods it throws ArgumentOutOfRangeException
        /// for a step with no screen instead of returning Home or null, and it also accepts
        /// FillData, which it sends to pay parent selection.
        /// </summary>
        public override string GetStepRoute(RequestModel r, RequestStep desiredStep)
        {
            // Arm order matters: the guarded hardware arm must come before the unguarded one so
            // that with SellHardware off those states throw, and the IsRenewal arm must come
            // before the plain applicant data arm; each when clause covers its whole or-pattern.
            // For protocol states a null SelectedPayParent makes the ?. comparison evaluate null
            // == false, which is false, so the request is routed to SignSendRequest.
            return desiredStep switch
            {
                RequestStep.UnknownRequestType => Routes.Request.SelectRequestType(r.Id),
                RequestStep.Created
                    or RequestStep.Validate
                    or RequestStep.Validated => Routes.Request.ValidateRequest(r.Id),

                RequestStep.FillData
                    or RequestStep.FillData_SelectPayParent
                    or RequestStep.FillData_PayParentSelected => Routes.Request.SelectPayParent(r.Id),

                RequestStep.FillData_SelectPayment
                    or RequestStep.FillData_PaymentSelected => Routes.Request.SelectPaymentType(r.Id),

                RequestStep.FillData_SelectAdditionalHardware or RequestStep.FillData_AdditionalHardwareSelected when !F.SellHardware => throw new ArgumentOutOfRangeException(nameof(desiredStep), desiredStep, "Unknown desired step."),
                RequestStep.FillData_SelectAdditionalHardware
                    or RequestStep.FillData_AdditionalHardwareSelected => Routes.Request.FillAdditionalHardwareData(r.Id),

                RequestStep.FillData_FillApplicantData
                    or RequestStep.FillData_ApplicantDataFilled when r.IsRenewal => Routes.Request.Renewal.PreviousCertificateInfo(r.Id),
                RequestStep.FillData_FillApplicantData
                    or RequestStep.FillData_ApplicantDataFilled => Routes.Request.FillApplicantData(r.Id),

                RequestStep.Recapitulate => Routes.Request.RequestRecapitulation(r.Id),

                RequestStep.PrintSignProtocol
                    or RequestStep.PrintSignProtocol_PrintedOrSignedProtocol
                    or RequestStep.PrintSignProtocol_FilledAttributes
                    or RequestStep.PrintSignProtocol_DownloadedPackedRequest
                    or RequestStep.SendRequest
                    or RequestStep.SendRequest_SentRequest => r.SelectedPayParent?.IsElectronicPayParent() == false
                        ? Routes.Request.PrintProtocolRequest(r.Id)
                        : Routes.Request.SignSendRequest(r.Id),

                RequestStep.WaitForCa
                    or RequestStep.WaitForCa_CertIssued
                    or RequestStep.WaitForCa_RejectedOrCancelled
                    or RequestStep.WaitForCa_SendingRenewal => Routes.Request.WaitForCA(r.Id),

                RequestStep.SaveCert
                    or RequestStep.SaveCert_SavedCert => Routes.Request.SaveCert(r.Id),

                RequestStep.PrintSignAgreement
                    or RequestStep.PrintSignAgreement_PrintedOrSignedAgreement
                    or RequestStep.PrintSignAgreement_UploadedScansToCa
                    or RequestStep.Finish => Routes.Request.Finish(r.Id),

                _ => throw new ArgumentOutOfRangeException(nameof(desiredStep), desiredStep, "Unknown desired step.")
            };
        }
    }
}
