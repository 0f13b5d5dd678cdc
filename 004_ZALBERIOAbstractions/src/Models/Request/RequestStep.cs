/*
 * Steps of a request's workflow, serialized to JSON by name. Each phase takes a hundreds value
 * (100, 200 and so on up to 900), and its sub-steps take the units just above it. Most names are
 * aliases equal to a phase or sub-step value. Because aliases share values, comparing against any
 * one of them matches every name with that number. Any alias parses to the same value, but a
 * written value carries only one name.
 */
namespace ZALBERIO.Abstractions.Models.Request;

[System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter))]
public enum RequestStep
{
    /// <summary>
    /// The only negative value; NoneBillingEntered and NextState are equal to it.
    /// </summary>
    UnknownRequestType = -1,
    NoneBillingEntered = UnknownRequestType,
    NextState = UnknownRequestType,
    /// <summary>
    /// The value is zero, so an unassigned RequestStep field starts as Created, whose alias is
    /// Draft.
    /// </summary>
    Created = 0,
    Draft = Created,

    // Pokud je request načten, tak se musí vyhodnotit na jaký krok nastavit
    Validate = 100, // Ověřuji vyplněná data a nastavuji krok default dle poslední vyplněné informace
    /// <summary>
    /// Every name from here to Step1cNotVerifiedFillMissing equals Validate (100), so a test for
    /// Check is also true for RequestTypeSelected and the rest.
    /// </summary>
    RequestTypeSelected = Validate,
    AnswerQuestions = Validate,
    InitRequestStarted = Validate,
    Check = Validate,
    Step1cNotVerifiedFillMissing = Validate,
    /// <summary>
    /// Validated is 101, one above Validate, and its four aliases share that value.
    /// </summary>
    Validated = 101, // Všechna data jsou vyplněna
    Validation = Validated,
    Certificate_Validation = Validated,
    CanStartFilling = Validated,
    Step1VerifiedRequester = Validated,

    // První krok - vyplnění Záhlaví
    FillData = 200,
    /// <summary>
    /// These aliases equal FillData (200), the first value of the fill-data phase.
    /// </summary>
    MandateIdEntered = FillData,
    RequestSelectPayParentError = FillData,
    Step2ShownReader = FillData,

    // Výběr plátce
    FillData_SelectPayParent = 201,
    /// <summary>
    /// Sub-steps 201 to 208 come in pairs of an odd start value and the even value after it; for
    /// example, FillData_SelectPayment (203) is followed by FillData_PaymentSelected (204).
    /// </summary>
    ExemptionSelected = FillData_SelectPayParent,
    SelectPayParent = FillData_SelectPayParent,
    RequestSelectPayParentStarted = FillData_SelectPayParent,
    FillDataSelectPayParent = FillData_SelectPayParent,
    FillData_PayParentSelected = 202,
    PayParentTypeSelected = FillData_PayParentSelected,
    Done = FillData_PayParentSelected,
    RequestSelectPayParentFinished = FillData_PayParentSelected,

    // Výběr typu platby
    FillData_SelectPayment = 203,
    PayParentSelected = FillData_SelectPayment,
    /// <summary>
    /// Pay_Error_Occurred also equals 203, so it can't be told apart from the start of payment
    /// selection.
    /// </summary>
    Pay_Error_Occurred = FillData_SelectPayment,
    RequestSelectPaymentStarted = FillData_SelectPayment,
    FillDataSelectPayment = FillData_SelectPayment,
    FillData_PaymentSelected = 204,
    BillingSubjectSelected = FillData_PaymentSelected,
    Post_Saved = FillData_PaymentSelected,
    RequestSelectPaymentFinished = FillData_PaymentSelected,

    // Výběr nástroje
    FillData_SelectAdditionalHardware = 205,
    AdditionalServicesSelected = FillData_SelectAdditionalHardware,
    RequestSelectHardwareStarted = FillData_SelectAdditionalHardware,
    FillDataSelectAdditionalHardware = FillData_SelectAdditionalHardware,
    FillData_AdditionalHardwareSelected = 206,
    DeliveryAddressSelected = FillData_AdditionalHardwareSelected,
    RequestSelectHardwareFinished = FillData_AdditionalHardwareSelected,

    // Vyplnění dat o subjektu
    FillData_FillApplicantData = 207,
    BillingSettingsEntered = FillData_FillApplicantData,
    RequestApplicantDataStarted = FillData_FillApplicantData,
    Step207_Correction = FillData_FillApplicantData,
    FillDataFillApplicantData = FillData_FillApplicantData,
    /// <summary>
    /// Five names share 208, the last fill-data sub-step before Recapitulate at 300.
    /// </summary>
    FillData_ApplicantDataFilled = 208,
    HardwareSelected = FillData_ApplicantDataFilled,
    RequestApplicantDataFinished = FillData_ApplicantDataFilled,
    Step208_RenewalInfo_Checked = FillData_ApplicantDataFilled,
    Step208IdleReader = FillData_ApplicantDataFilled,

    // Rekapitulace
    Recapitulate = 300,
    /// <summary>
    /// Recapitulate has no sub-steps, and all six names here read as 300.
    /// </summary>
    ShippingSelected = Recapitulate,
    Recapitulation = Recapitulate,
    RecapitulateFinished = Recapitulate,
    Step300Recapitulation = Recapitulate,
    Step300_IkRequestToCaSent = Recapitulate,

    // Tisk a podpis protokolu
    PrintSignProtocol = 400,
    /// <summary>
    /// ProcessedCaError and ProcessCa both equal 400, the start of the protocol phase.
    /// </summary>
    RequestSummaryStarted = PrintSignProtocol,
    AttachmentsSigned = PrintSignProtocol,
    PrintFinished = PrintSignProtocol,
    ProcessedCaError = PrintSignProtocol,
    Step400ReadyForProcess = PrintSignProtocol,
    ProcessCa = PrintSignProtocol,
    PrintSignProtocol_PrintedOrSignedProtocol = 401,
    DocumentsSigned = PrintSignProtocol_PrintedOrSignedProtocol,
    OnStorage = PrintSignProtocol_PrintedOrSignedProtocol,
    /// <summary>
    /// FilledAttributes (402), DownloadedPackedRequest (403) and OrderSigned (404) have no aliases
    /// and close the protocol phase.
    /// </summary>
    PrintSignProtocol_FilledAttributes = 402,
    PrintSignProtocol_DownloadedPackedRequest = 403,
    OrderSigned = 404,

    // Odeslání žádosti
    SendRequest = 500,
    DocumentsSent = SendRequest,
    /// <summary>
    /// 501 and 502 follow SendRequest (500); the send phase ends at 503, which four names share.
    /// </summary>
    SendRequest_SendOnStorage = 501,
    SendRequest_SendOnCa = 502,
    CaRequestSent = SendRequest_SendOnCa,
    SendRequest_SendComplete = 503,
    SendRequest_SentRequest = SendRequest_SendComplete,
    RequestSigned = SendRequest_SendComplete,
    QesOrFullPowerReceived = SendRequest_SendComplete,

    // Čekání na vydání
    WaitForCa = 600,
    /// <summary>
    /// Six names share 600, including ReceivedRequest and ProcessedCaAccepted.
    /// </summary>
    RequestCaIssued = WaitForCa,
    PaymentMade = WaitForCa,
    ReceivedRequest = WaitForCa,
    ProcessedCaAccepted = WaitForCa,
    ProcessedCaWaitServerSignStarted = WaitForCa,
    WaitForCa_WaitForInvoice = 601,
    WaitForCa_SendingRenewal = WaitForCa_WaitForInvoice,
    ProformaInvoiceMiss = WaitForCa_WaitForInvoice,
    SentToCpp = WaitForCa_WaitForInvoice,
    CertificateRevoked = WaitForCa_WaitForInvoice,
    WaitForCa_CertIssued = 602,
    OperatorApprovedRequest = WaitForCa_CertIssued,
    ProformaInvoiceReceived = WaitForCa_CertIssued,
    CertIssued = WaitForCa_CertIssued,
    /// <summary>
    /// Five names share 603, the last waiting sub-step.
    /// </summary>
    WaitForCa_RejectedOrCancelled = 603,
    Rejected = WaitForCa_RejectedOrCancelled,
    Invalid = WaitForCa_RejectedOrCancelled,
    Step603CompletedError = WaitForCa_RejectedOrCancelled,
    ProcessedCaWaitServerSignFinished = WaitForCa_RejectedOrCancelled,

    // Uložení certifikátu
    SaveCert = 700,
    WaitingForPayment = SaveCert,
    Handover = SaveCert,
    /// <summary>
    /// The error and started names for downloading the certificate share 700 with SaveCert.
    /// </summary>
    DownloadCertError = SaveCert,
    DownloadCertStarted = SaveCert,
    Step700ReadyForSave = SaveCert,
    SaveCert_SavedCert = 701,
    PreIssueApproved = SaveCert_SavedCert,
    DownloadCertFinished = SaveCert_SavedCert,
    Step701SaveCertToSystem = SaveCert_SavedCert,

    // Tisk smlouvy
    PrintSignAgreement = 800,
    PostIssueApproved = PrintSignAgreement,
    EmailsSent = PrintSignAgreement,
    StopRequestInvalidAppError = PrintSignAgreement,
    Step800Finish = PrintSignAgreement,
    PrintSignAgreement_PrintedOrSignedAgreement = 801,
    CeremonyPerformed = PrintSignAgreement_PrintedOrSignedAgreement,
    AgreementSigned = PrintSignAgreement_PrintedOrSignedAgreement,
    ProtocolSigned = PrintSignAgreement_PrintedOrSignedAgreement,
    SentOnStorage = PrintSignAgreement_PrintedOrSignedAgreement,
    /// <summary>
    /// 802 closes the agreement phase; PrintSignAgreement_UploadedScansToCa and two other names
    /// share it.
    /// </summary>
    PrintSignAgreement_SendAgreementOnStorage = 802,
    PrintSignAgreement_UploadedScansToCa = PrintSignAgreement_SendAgreementOnStorage,
    LeftForwardingComplete = PrintSignAgreement_SendAgreementOnStorage,
    MoveCertMoveFinished = PrintSignAgreement_SendAgreementOnStorage,

    // Dokončení žádosti
    Finish = 900,
    /// <summary>
    /// 900 is the highest value, and five aliases share it.
    /// </summary>
    Finished = Finish,
    Ready = Finish,
    FinalizeRequestMergeRequestFinished = Finish,
    MoveCertRenameFinished = Finish,
    Step900Done = Finish
}
