namespace ZALBERIO.ViewModels.Request.CaProcessing;

/// <summary>
/// Position of the CA processing tree: an active, a completed and a rejected value for each of the
/// six stages, in the order the stages follow each other. StepProgressViewModel.AdvanceProgress
/// walks the underlying values, so the order matters.
/// </summary>
public enum Progress
{
    SendRequestActive,
    SendRequestCompleted,
    SendRequestRejected,
    AcceptRequestActive,
    AcceptRequestCompleted,
    AcceptRequestRejected,
    AcceptPaymentActive,
    AcceptPaymentCompleted,
    AcceptPaymentRejected,
    WaitForMpsvActive,
    WaitForMpsvCompleted,
    WaitForMpsvRejected,
    OperatorCheckActive,
    OperatorCheckCompleted,
    OperatorCheckRejected,
    CertificateIssuedActive,
    CertificateIssuedCompleted,
    CertificateIssuedRejected,
}
