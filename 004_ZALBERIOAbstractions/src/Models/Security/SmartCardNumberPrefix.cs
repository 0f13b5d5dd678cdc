/*
 * Prefix rule with three deny flags that are all false by default, and the parameterless
 * constructor also gives an empty prefix.
 */
namespace ZALBERIO.Abstractions.Models.Security;

public record SmartCardNumberPrefix(string Prefix, bool DenyLogin = false, bool DenyOperatorCertificateRenewal = false, bool DenyClientCertificateRenewal = false)
{
    public SmartCardNumberPrefix() : this("", false, false, false)
    {
    }
}
