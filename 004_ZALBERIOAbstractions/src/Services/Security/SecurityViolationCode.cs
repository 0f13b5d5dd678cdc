/*
 * Lists the reasons a security check can fail. The first ten members take the values 0 to 9, and
 * the later names are aliases for those same values. So code comparing against NotLoggedIn also
 * matches NotAuthenticated.
 */
namespace ZALBERIO.Abstractions.Services.Security;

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
    NoAllowedCertificateType,
    /// <summary>
    /// Because aliases share values, ToString may return any name with that value. A switch also
    /// cannot list two aliases of one value as separate case labels.
    /// </summary>
    CertificateProvidersListEmpty = NoAllowedIssuers,
    NoCertsInZenbeRen = NoAllowedIssuers,
    NoCardInReader = NoOperatorCard,
    NoCertInOpraReader = NoOperatorCard,
    CadesLocalSmartCardNotFound = NoOperatorCard,
    OpraSmartCardUninserted = NoOperatorCard,
    NotLoggedIn = NotAuthenticated,
    OperatorNotLoggedIn = NotAuthenticated,
    AuthenticationRequired = NotAuthenticated,
    LogInRequired = NotAuthenticated,
    CardReplaced = OperatorCardChanged,
    CertChangedWhileLoggedIn = OperatorCardChanged,
    OpraOperatorIdNotAuthenticated = OperatorCardChanged,
    UserIsNotTheSameAsRequested = OperatorCardChanged,
    IncorrectOperatorCard = OperatorCardChanged,
    CardNotInOperatorReader = CardReaderNotAllowed,
    SymeLorIssuerNotAllowed = CardReaderNotAllowed,
    CardNotAllowed = CardNumberNotAllowedForLogin,
    OpraSmartCardIssuerNotAllowed = CardNumberNotAllowedForLogin,
    CertNotAllowedForRenewal = CardNumberNotAllowedForClientCertificateRenewal,
    RenewalWithWrongCardDetected = CardNumberNotAllowedForClientCertificateRenewal,
    CertNotAllowedForOpraSigning = NotOperatorCertificate,
    OperatorCertWithoutRaCode = NoRaCode,
    RaCodesNotFound = NoRaCode,
    OperatorCertWithoutIssueableCertTypes = NoAllowedCertificateType,
    CertTypesNotFound = NoAllowedCertificateType,
    /// <summary>
    /// The explicit values continue after NoAllowedCertificateType (9), so these four never collide
    /// with an alias group.
    /// </summary>
    OpratorIncorrectPin = 10,
    OpraNoSign = 11,
    OpraUnknownError = 12,
    LoginFailed = 13
}
