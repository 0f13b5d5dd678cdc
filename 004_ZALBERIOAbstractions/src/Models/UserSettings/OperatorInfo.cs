/*
 * Pairs RA settings with certificate billing types; the given lists are stored, not copied, so
 * later changes to them show here.
 */
using ZALBERIO.Abstractions.Models.Request;
using System.Collections.Generic;


namespace ZALBERIO.Abstractions.Models.UserSettings;

public class OperatorInfo
{
    public OperatorInfo(List<RaSettings> raSettings, List<CertificateBillingType> allowedCertificateTypes)
    {
        AvailableRaCodes = raSettings;
        AllowedCertificateTypes = allowedCertificateTypes;
    }

    public List<RaSettings> AvailableRaCodes { get; init; }
    public List<CertificateBillingType> AllowedCertificateTypes { get; init; }
}
