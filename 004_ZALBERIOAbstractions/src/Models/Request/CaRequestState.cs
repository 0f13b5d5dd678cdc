namespace ZALBERIO.Abstractions.Models.Request;

/// <summary>
/// Backed by long with explicit codes in the 402001xx range, so reordering members is harmless.
/// default is 0, which matches no member.
/// </summary>
public enum CaRequestState : long
{
    WaitForBica = 40200103L,
    WaitForMandateConfirmation = 40200106L,
    WaitForSct = 40200108L,
    WaitForOpicaHold = 40200109L,
    RejectedDortelor = 40200111L,
    WaitForMpsvIdNotYet = 40200112L,
    WaitForOpica = 40200113L,
    WaitForMpsv = 40200115L,
    WaitForBicaPayment = 40200116L,
    ErrBica = 40200117L,
    WaitForCreateCert = 40200120L,
    WaitForCreateCertTwin = 40200122L,
    WaitForPrecert = 40200123L,
    WaitForCheck = 40200125L,
    WaitForProcess = 40200126L,
    WaitForProcessDefaults = 40200127L,
    WaitForSendCert = 40200140L,
    DeferredVerification = 40200150L,
    ExecutedOk = 40200190L,
    ExecutedErr = 40200191L,
}
