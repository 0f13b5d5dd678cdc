/*
 * Result of an identity-provider identification: either Success or a Failure that carries the
 * exception.
 */
using RAConnection.Exceptions;

namespace ZALBERIO.Abstractions.Models.Idp;

public abstract record IdentificationResult
{
    public record Success : IdentificationResult;
    public record Failure(IdPIdentificationException Error) : IdentificationResult
    {
        /// <summary>
        /// Exposes the exception's NewData as the failure detail.
        /// </summary>
        public string? ErrorDetail => Error.NewData;
    }
}
