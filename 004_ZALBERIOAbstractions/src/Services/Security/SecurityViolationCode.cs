namespace ZALBERIO.Abstractions.Services.Security;

/// <summary>
/// Values follow declaration order; append new codes to keep existing numbers stable.
/// </summary>
public enum SecurityViolationCode
{
    NoAllowedIssuers,
    NoOperatorCard,
    NotAuthenticated,
    OperatorCardChanged,
    CardReaderNotAllowed,
    CardNumberNotAllowedForLogin,
    CardNumberNotAllowedForClientCertificateRenewal,
    NotOperatorCertificate,
    NoRaCode,
    NoAllowedCertificateType
}
