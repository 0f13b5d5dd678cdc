/*
 * Two certificate classes; Sica and NonQualified alias Commercial, and Qica aliases Qualified.
 */
namespace ZALBERIO.Abstractions.Services.CA;

public enum CertificateType
{
    Commercial,
    Qualified,
    Sica = Commercial,
    NonQualified = Commercial,
    Qica = Qualified
}
