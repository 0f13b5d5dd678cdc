/*
 * Extends OperatorInfo with a certificate pair; the second constructor reuses another
 * OperatorInfo's list objects, sharing them rather than copying.
 */
using ZALBERIO.Abstractions.Models.Request;
using System.Collections.Generic;
using ZALBERIO.Abstractions.Models.Security;

namespace ZALBERIO.Abstractions.Models.UserSettings;

public class OperatorInfoWithCertificate : OperatorInfo
{
    /// <summary>
    /// Does not set Certificate; it keeps its default unless it is assigned in an object
    /// initializer.
    /// </summary>
    public OperatorInfoWithCertificate(List<RaSettings> raSettings, List<CertificateBillingType> allowedCertificateTypes)
        : base(raSettings, allowedCertificateTypes)
    {
    }

    public OperatorInfoWithCertificate(OperatorInfo operatorInfo, CertificatePair certificate)
        : base(operatorInfo.AvailableRaCodes, operatorInfo.AllowedCertificateTypes)
    {
        Certificate = certificate;
    }

    public CertificatePair Certificate { get; init; }
}
