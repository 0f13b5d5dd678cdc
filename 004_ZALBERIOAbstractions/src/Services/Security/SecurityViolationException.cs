/*
 * Exception that pairs a security violation code with a message; constructors given no message
 * build one from the code.
 */
using System;

namespace ZALBERIO.Abstractions.Services.Security
{
    public class SecurityViolationException : Exception
    {
        private string? _message;

        public SecurityViolationException(SecurityViolationCode code) : this(code, $"Encountered security violation with code {code}.") { }
        public SecurityViolationException(SecurityViolationCode code, Exception innerException) : this(code, $"Encountered security violation with code {code}.", innerException) { }
        public SecurityViolationException(SecurityViolationCode code, string message) : base(message)
        {
            this._message = message;
            this.Code = code;
        }

        public SecurityViolationException(SecurityViolationCode code, string message, Exception innerException) : base(message, innerException) 
        {
            this._message = message;
            this.Code = code;
        }

        /// <summary>
        /// Returns the stored message when one was kept; when null was passed, it falls back to the
        /// base message.
        /// </summary>
        public override string Message => this._message ?? base.Message;

        public SecurityViolationCode Code { get; }

        public override string ToString()
        {
            // A null or empty stored message is replaced with the code-based text before base
            // ToString, which reads Message.
            if (_message.IsNullOrEmpty())
            {
                _message = $"Encountered security violation with code {this.Code}.";
            }

            return base.ToString();
        }
    }
}
