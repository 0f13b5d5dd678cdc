using System.Collections.Immutable;
using ZALBERIO.Abstractions.Models.Security;

namespace ZALBERIO.Abstractions.Services.Security
{
    public static class CertificateServiceExtensions
    {
        /// <summary>
        /// Retrieves a QICA or SICA issuer using the Authority Key Identifier (AKID).
        /// </summary>
        public static DortelorIssuer? GetIssuer(this ICertificateService svc, string akid)
        {
            // SICA issuers are checked first, so an AKID present in both maps resolves to the SICA
            // issuer. Returns null when neither map has it.
            if (svc.SicaIssuers.TryGetValue(akid, out var issuer))
                return issuer;

            if (svc.QicaIssuers.TryGetValue(akid, out issuer))
                return issuer;

            return null;
        }
    }
}
