/*
 * Keeps certificates whose validity window strictly contains now; one starting or expiring exactly
 * at now is dropped.
 */
using System.Security.Cryptography.X509Certificates;

namespace ZALBERIO.Core.Services.Security;

internal static class X509CertificateExtensions
{
    public static X509Certificate2[] FindByTimeValid(this X509Certificate2Collection c, DateTime now)
    {
        return c.Where(x => now > x.NotBefore && now < x.NotAfter).ToArray();
    }
}
