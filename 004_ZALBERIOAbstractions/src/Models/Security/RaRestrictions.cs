/*
 * Limits for an RA, made up of smart-card number prefix rules, allowed certificate billing types
 * and a consignment-stock flag.
 */
using ZALBERIO.Abstractions.Models.Request;

namespace ZALBERIO.Abstractions.Models.Security;

public class RaRestrictions
{
    public IReadOnlyCollection<SmartCardNumberPrefix> SmartCardRestrictions { get; set; } = Array.Empty<SmartCardNumberPrefix>();

    /// <summary>
    /// Defaults to an empty array, so until this is set IsAllowedBillingType returns false for
    /// every billing type.
    /// </summary>
    public IReadOnlyList<CertificateBillingType> AllowedCertificateTypes { get; set; } = Array.Empty<CertificateBillingType>();

    public bool UsesConsignmentStock { get; set; }

    public bool IsAllowedBillingType(CertificateBillingType billingType) => AllowedCertificateTypes.Contains(billingType);
}
