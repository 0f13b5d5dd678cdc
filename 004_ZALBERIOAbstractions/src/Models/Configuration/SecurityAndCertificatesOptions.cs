/*
 * Smart card and certificate settings: default operator reader and key storage provider names,
 * allowed providers, forbidden readers, a software-provider switch, and a renewal recommendation
 * interval defaulting to 21.
 */
namespace ZALBERIO.Abstractions.Models.Configuration;

public class SecurityAndCertificatesOptions
{
    public string OperatorReaderName { get; set; } = "INGENICO iHC Smart Card Terminal 1";
    public string Icapki2CardProviderName { get; set; } = "Microsoft Smart Card Key Storage Provider";
    public string[] AllowedCertificateProviders { get; set; } = [];
    public int CertificateRenewalRecommendationInterval { get; set; } = 21;
    public bool AllowSoftwareCertificateProvider { get; set; }
    public string[] ForbiddenCardReaders { get; set; } = [];
}
