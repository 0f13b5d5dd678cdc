using fASN1.NET;
using fASN1.NET.ContentParsing;
using fASN1.NET.Oid;
using fASN1.NET.Tags;

namespace ZALBERIO.Abstractions.Models.Security;

/// <summary>
/// The interconnection of a certificate issued from a master request and its slave requests: the CA
/// request id of the master and whether this certificate is the master's.
/// </summary>
public record DORTELORCertIntercon(string MasterRequestId, bool IsMaster);

public static class DORTELORCertInterconExtensions
{
    /// <summary>
    /// The certificate extension that carries the interconnection, a SEQUENCE of the master request
    /// id and the role ("master" or "slave"), both as strings. The OID lies in the example arc of
    /// RFC 5612.
    /// </summary>
    public const string INTERCONNECTION_OID = "1.3.6.1.4.1.32473.1.4";

    private static readonly byte[] _interconnectionOidSequence = OID.GetOrCreate(INTERCONNECTION_OID).ByteValue;

    /// <summary>
    /// False when the certificate has no interconnection extension or its value is not a SEQUENCE
    /// of at least two items.
    /// </summary>
    public static bool TryGetDORTELORCertIntercon(this ITag asn1, out DORTELORCertIntercon value)
    {
        value = default!;
        if (!asn1.TryGetCertificateExtensions(out var extensions))
            return false;
        // The value is the element inside the extension's last child, the extnValue OCTET STRING.
        ITag? sequence = extensions.FirstOrDefault(x => x.Children[0].Content.SequenceEqual(_interconnectionOidSequence))?
            .Children[^1].Children.FirstOrDefault();
        if (sequence is null or { TagNumber: not 48 } || sequence.Children.Count < 2)
            return false;
        value = new DORTELORCertIntercon(sequence[0].ContentToString(), sequence[1].ContentToString() == "master");
        return true;
    }
}
