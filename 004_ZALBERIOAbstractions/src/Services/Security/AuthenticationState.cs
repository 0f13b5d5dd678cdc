using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using ZALBERIO.Abstractions.Models.Security;

namespace ZALBERIO.Abstractions.Services.Security;

[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public class AuthenticationState
{
    /// <summary>
    /// When true, this authentication state represents a user who has completed the login procedure.
    /// When false, the user is not authenticated because they have not completed the login procedure.
    /// </summary>
    [MemberNotNull(nameof(SessionId), nameof(CertificatePair))]
    public bool IsAuthenticated { get; }
    
    /// <summary>
    /// When <see cref="IsAuthenticated"/> is true, this contains the session id carried over from login.
    /// </summary>
    public string? SessionId { get; }

    /// <summary>
    /// When <see cref="IsAuthenticated"/> is true, this contains the certificate used to log in.
    /// </summary>
    public CertificatePair? CertificatePair { get; }

    /// <summary>
    /// When <see cref="IsAuthenticated"/> is true, this contains the smart card object related to authentication.
    /// </summary>
    public Models.SmartCards.SmartCard? SmartCard { get; }

    /// <summary>
    /// An unauthenticated state must carry no session, certificate or smart card. An authenticated
    /// state may omit SmartCard.
    /// </summary>
    public AuthenticationState(bool isAuthenticated, string? sessionId, CertificatePair? certificatePair, Models.SmartCards.SmartCard? smartCard)
    {
        // Each non-null value throws an ArgumentException whose message names the offending
        // argument.
        if (!isAuthenticated)
        {
            ThrowIfNotNull(sessionId);
            ThrowIfNotNull(certificatePair);
            ThrowIfNotNull(smartCard);
        }

        this.IsAuthenticated = isAuthenticated;
        this.SessionId = sessionId;
        this.CertificatePair = certificatePair;
        this.SmartCard = smartCard;

        // Runs after assignment, so a null or empty session id is replaced. An authenticated state
        // therefore always has a non-empty SessionId.
        if (isAuthenticated && sessionId.IsNullOrEmpty())
        {
            // Auto-generate a session id
            this.SessionId = Guid.NewGuid().ToString();
        }
    }

    /// <summary>
    /// Represents a state of not being authenticated (<see cref="IsAuthenticated"/> is false).
    /// </summary>
    public static AuthenticationState NotAuthenticated { get; } = new(false, null, null, null);

    /// <summary>
    /// Ensures current object represents an authenticated state.
    /// </summary>
    /// <returns>
    /// Self if the object inside represents an authenticated state.
    /// </returns>
    /// <exception cref="SecurityViolationException">
    /// If the object inside does not represent an authenticated state.
    /// </exception>
    [MemberNotNull(nameof(SessionId), nameof(CertificatePair))]
    public AuthenticationState EnsureAuthenticated()
    {
        // Returning this allows chaining, e.g. state.EnsureAuthenticated().SessionId, with
        // SessionId and CertificatePair treated as non-null afterwards.
        if (!this.IsAuthenticated) throw new SecurityViolationException(SecurityViolationCode.NotAuthenticated);

        return this;
    }

    private string GetDebuggerDisplay()
    {
        if (!IsAuthenticated)
        {
            return $"Not authenticated";
        }

        // Smart card reader and number are appended only when a card is present.
        return $"Authenticated, SessionId: {SessionId}, OPRA: {CertificatePair.CommercialCertificate.CommonName}, {CertificatePair.CommercialCertificate.SerialNumberDec}"
            .Let(x => SmartCard is not null
                ? $"{x}, {this.SmartCard.ReaderName}: {this.SmartCard.CardNumber}"
                : x);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [StackTraceHidden]
    private static void ThrowIfNotNull<T>(T? t, [CallerArgumentExpression("t")] string member = "") where T : class
    {
        // member holds the caller's argument text, e.g. "sessionId", for the exception message.
        if (t is not null)
            throw new ArgumentException($"Cannot set {member} when 'isAuthenticated' is set to false!");
    }
}
