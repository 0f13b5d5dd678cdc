using System;
using System.Runtime.Serialization;

namespace ValleTra.Routing
{
    /// <summary>
    ///     Thrown when route contains invalid token.
    /// </summary>
    [Serializable]
    public class InvalidRouteTokenException : Exception
    {
        /// <summary>
        ///     Creates an instance of <see cref="InvalidRouteTokenException" />.
        /// </summary>
        public InvalidRouteTokenException()
        {
        }

        /// <summary>
        ///     Creates an instance of <see cref="InvalidRouteTokenException" />.
        /// </summary>
        /// <param name="message">Message that describes the error</param>
        public InvalidRouteTokenException(string message) : base(message)
        {
        }

        /// <summary>
        ///     Creates an instance of <see cref="InvalidRouteTokenException" />.
        /// </summary>
        /// <param name="message">Message that describes the error</param>
        /// <param name="innerException">Exception that caused current exception</param>
        public InvalidRouteTokenException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        ///     Creates an instance of <see cref="InvalidRouteTokenException" />.
        /// </summary>
        /// <param name="info">Serialization information</param>
        /// <param name="context">Streaming context</param>
        protected InvalidRouteTokenException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
