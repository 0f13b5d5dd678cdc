/*
 * Defines a validation exception family: a base type with the three usual exception constructors,
 * and a subtype that also keeps the name of the validator that could not be found. Each subtype
 * constructor stores that name.
 */
using System;

namespace ZALBERIO.Abstractions.Services.Request
{
    /// <summary>
    /// Exception that occures when an unexprected error occured during request validation.
    /// </summary>
    public class CertificateRequestValidationException : Exception
    {
        public CertificateRequestValidationException() { }

        public CertificateRequestValidationException(string message) : base(message) { }

        public CertificateRequestValidationException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// An exeption thrown when RequestValidator not found
    /// </summary>
    public class ValidatorNotFoundException : CertificateRequestValidationException {
        public string MissingValidatorName { get; }

        /// <summary>
        /// Builds the message from the name, so "X" gives "Could not find certificate request
        /// validator 'X'."
        /// </summary>
        public ValidatorNotFoundException(string missingValidatorName) : base($"Could not find certificate request validator '{missingValidatorName}'.")
        {
            MissingValidatorName = missingValidatorName;
        }

        public ValidatorNotFoundException(string message, string missingValidatorName) : base(message)
        {
            MissingValidatorName = missingValidatorName;
        }

        public ValidatorNotFoundException(string message, string missingValidatorName, Exception innerException) : base(message, innerException)
        {
            MissingValidatorName = missingValidatorName;
        }

        /// <summary>
        /// Returns only the message and a line with the missing name, without the type name, stack
        /// trace or inner exception.
        /// </summary>
        public override string ToString()
        {
            return this.Message + Environment.NewLine + "Missing validator name: " + this.MissingValidatorName;
        }
    }
}
