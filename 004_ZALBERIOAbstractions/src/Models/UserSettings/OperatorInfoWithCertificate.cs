using ZALBERIO.Abstractions.Models.Request;
using System.Collections.Generic;
using ZALBERIO.Abstractions.Models.Security;

namespace ZALBERIO.Abstractions.Models.UserSettings;

public class OperatorInfoWithCertificate : OperatorInfo
{
    public OperatorInfoWithCertificate(List<RaSettings> raSettings, List<CertificateBillingType> allowedCertificateTypes)
        : base(raSettings, allowedCertificateTypes)
    {
    }

    /// <summary>
    /// No constructor sets this; it stays null unless set in an object initializer.
    /// </summary>
    public CertificatePair Certificate { get; init; }
}
