// Stand-in for fASN1.NET (outside ASN.1 library): named attributes of a subject or issuer name.
namespace fASN1.NET;

public enum SubjectItemKind
{
    CommonName,
    Organization,
    OrganizationIdentifier,
    /// <summary>The CA's own subject attribute; this stand-in reads it under OID 1.3.6.1.4.1.32473.1.1 (an
    /// example arc, RFC 5612), and certificates made here carry it under that OID.</summary>
    DORTELOR
}

internal static class SubjectItemKinds
{
    public static string ToOid(this SubjectItemKind kind) => kind switch
    {
        SubjectItemKind.CommonName => "2.5.4.3",
        SubjectItemKind.Organization => "2.5.4.10",
        SubjectItemKind.OrganizationIdentifier => "2.5.4.97",
        SubjectItemKind.DORTELOR => "1.3.6.1.4.1.32473.1.1",
        _ => throw new ArgumentOutOfRangeException(nameof(kind))
    };
}
