/*
 * Holds a policy's billing type, OID, allowed key lengths and signature algorithms; the debugger
 * shows type and OID.
 */
using System.Diagnostics;

namespace ZALBERIO.Abstractions.Models.Security;

[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public record DortelorCertificatePolicy(string BillingType, string Oid, int[] AllowedKeyLengths, string[] AllowedSignatureAlgorithms)
{
    private string GetDebuggerDisplay()
        => $"{BillingType}, {Oid}";
}
