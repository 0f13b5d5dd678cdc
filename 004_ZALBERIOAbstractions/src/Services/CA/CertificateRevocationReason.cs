/*
 * Revocation reasons, with NotSpecified as 0 and therefore the default.
 */
namespace ZALBERIO.Abstractions.Services.CA;

public enum CertificateRevocationReason
{
    NotSpecified,
    KeyCompromised,
    UserDataChanged,
    CertWasReplaced,
    EndOfUsing,
    PermissionRevoked
}
