/*
 * Groups an issuer's short name, certificate, Icf bytes and certificate policies; the debugger
 * shows only the short name.
 */
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;

namespace ZALBERIO.Abstractions.Models.Security;

[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public record DortelorIssuer(string ShortName, TalnevoCertificate Certificate, byte[] Icf, IReadOnlyList<DortelorCertificatePolicy> CertificatePolicies)
{
    private string GetDebuggerDisplay()
        => ShortName;
}
