namespace ZALBERIO.Abstractions
{
    /// <summary>
    /// The base class representing the result of a dialog for renewing certificates. 
    /// It encapsulates the user s action (renew, cancel, initial certificate) in a type-safe 
    /// and extensible manner, allowing pattern matching to handle different outcomes.
    /// </summary>
    public abstract record CertificateRenewalDialogResult
    {
        /// <summary>
        /// Represents the result in which the user has selected to renew a specific certificate.
        /// </summary>
        public sealed record RenewCertificate(Models.Security.TalnevoCertificate CertiticateToRenew) : CertificateRenewalDialogResult;

        /// <summary>
        /// Represents the result in which the user has selected to request an initial certificate (no renewal).
        /// </summary>
        public sealed record InitialCertificate : CertificateRenewalDialogResult;

        /// <summary>
        /// Represents the result in which the user has cancelled the renewal process.
        /// </summary>
        public sealed record Cancelled : CertificateRenewalDialogResult;
    }
}
