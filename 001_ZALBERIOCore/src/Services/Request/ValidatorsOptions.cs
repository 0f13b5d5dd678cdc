namespace ZALBERIO.Core.Services.Request
{
    /// <summary>
    /// Bound from configuration and read through IOptionsMonitor. Every name is matched
    /// case-sensitively against a validator's Name. CertSpecific keys are regex patterns tested
    /// against the billing-type string, and the first match wins.
    /// </summary>
    public class ValidatorsOptions
    {
        /// <summary>
        /// Throws exception if any required validator is not found. 
        /// If false will log error.
        /// </summary>
        public bool ThrowOnMissingRequiredValidator { get; set; }

        /// <summary>
        /// Throws exception if any cert specific validator is not found. 
        /// If false will log error.
        /// </summary>
        public bool ThrowOnMissingCertSpecificValidator { get; set; }

        /// <summary>
        /// Validators required to accept validated request.
        /// </summary>
        public string[] RequiredForAllCerts { get; set; } = Array.Empty<string>();

        /// <summary>
        /// Disables certain validators by name.
        /// </summary>
        public string[] Disabled { get; set; } = Array.Empty<string>();

        /// <summary>
        /// Validators used for validating specific cert type. Key is regex.
        /// </summary>
        public Dictionary<string, string[]> CertSpecific { get; set; } = new Dictionary<string, string[]>();
    }
}
