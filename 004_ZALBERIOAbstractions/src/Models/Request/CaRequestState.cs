/*
 * Request states as eight-digit codes; each alias equals the code declared just before it.
 */
namespace ZALBERIO.Abstractions.Models.Request;

/// <summary>
/// Backed by long; every code shares the 402001 prefix and differs only in the last two digits,
/// with gaps such as 104 and 105.
/// </summary>
public enum CaRequestState : long
{
    RA_FinishedFinalCheck = 40200101L,
    SendRequestActive = RA_FinishedFinalCheck,
    SendRequestWait = 40200102L,
    WaitForBica = 40200103L,
    AcceptRequestActive = WaitForBica,
    WaitForMandateConfirmation = 40200106L,
    WaitForSct = 40200108L,
    WaitForOpicaHold = 40200109L,
    OperatorCheckWait = WaitForOpicaHold,
    RejectedDortelor = 40200111L,
    OperatorCheckRejected = RejectedDortelor,
    WaitForMpsvIdNotYet = 40200112L,
    MpsvWait = WaitForMpsvIdNotYet,
    WaitForOpica = 40200113L,
    OperatorCheckActive = WaitForOpica,
    OperatorCheckCompleted = 40200114L,
    WaitForMpsv = 40200115L,
    MpsvApproval = WaitForMpsv,
    WaitForBicaPayment = 40200116L,
    WaitForPayment = WaitForBicaPayment,
    ErrBica = 40200117L,
    WaitForPaymentError = ErrBica,
    WaitForCreateCert = 40200120L,
    CertificateIssuedActive = WaitForCreateCert,
    CertificateIssuedJson = 40200121L,
    WaitForCreateCertTwin = 40200122L,
    WaitForPrecert = 40200123L,
    CertificateIssuedBuildCert = WaitForPrecert,
    CertificateIssuedGetValidAt = 40200124L,
    WaitForCheck = 40200125L,
    WaitForProcess = 40200126L,
    WaitForProcessDefaults = 40200127L,
    WaitForSendCert = 40200140L,
    DeferredVerification = 40200150L,
    CertificateIssuedWaitForTimeStamp = 40200151L,
    /// <summary>
    /// ExecutedOk (190) and ExecutedErr (191) are the highest codes; because each carries an alias,
    /// Enum.ToString on them may return either name.
    /// </summary>
    ExecutedOk = 40200190L,
    CertificateIssuedCompleted = ExecutedOk,
    ExecutedErr = 40200191L,
    CertificateIssuedRejected = ExecutedErr,
}
