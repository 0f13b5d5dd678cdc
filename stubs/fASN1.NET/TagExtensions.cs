// Stand-in for fASN1.NET (outside ASN.1 library): reads names and extensions out of the ITag tree of
// an X.509 certificate (RFC 5280) or a PKCS#10 request (RFC 2986).
using System.Diagnostics.CodeAnalysis;
using System.Text;
using fASN1.NET.ContentParsing;
using fASN1.NET.Oid;
using fASN1.NET.Tags;
using fASN1.NET.Tags.San;

namespace fASN1.NET;

public static class TagExtensions
{
    private const int SEQUENCE = 0x30;
    private const string EXTENSION_REQUEST_OID = "1.2.840.113549.1.9.14";
    private const string SUBJECT_KEY_IDENTIFIER_OID = "2.5.29.14";
    private const string KEY_USAGE_OID = "2.5.29.15";
    private const string SUBJECT_ALTERNATIVE_NAME_OID = "2.5.29.17";
    private const string AUTHORITY_KEY_IDENTIFIER_OID = "2.5.29.35";

    /// <summary>A SEQUENCE of three whose first element is a TBSCertificate (at least six fields).</summary>
    public static bool IsCertificate(this ITag tag)
        => tag.TagNumber == SEQUENCE && tag.Children.Count == 3 && Tbs(tag) is { TagNumber: SEQUENCE } tbs
           && tbs.Children.Count - VersionOffset(tbs) >= 6;

    public static bool TryGetCertificateSubjectItem(this ITag tag, SubjectItemKind kind, bool issuer, [NotNullWhen(true)] out List<string>? values)
        => tag.TryGetCertificateSubjectItem(kind.ToOid(), issuer, out values);

    /// <summary>All values of the attribute in the certificate's subject (or issuer); true when there is at least one.</summary>
    public static bool TryGetCertificateSubjectItem(this ITag tag, string oid, bool issuer, [NotNullWhen(true)] out List<string>? values)
    {
        values = null;
        if (!tag.IsCertificate())
            return false;
        var tbs = Tbs(tag)!;
        return TryGetNameItem(Child(tbs, VersionOffset(tbs) + (issuer ? 2 : 4)), oid, out values);
    }

    public static bool TryGetCertificateRequestSubjectItem(this ITag tag, SubjectItemKind kind, [NotNullWhen(true)] out List<string>? values)
        => tag.TryGetCertificateRequestSubjectItem(kind.ToOid(), out values);

    /// <summary>All values of the attribute in the request's subject; true when there is at least one.</summary>
    public static bool TryGetCertificateRequestSubjectItem(this ITag tag, string oid, [NotNullWhen(true)] out List<string>? values)
    {
        values = null;
        return IsRequest(tag) && TryGetNameItem(Child(Tbs(tag), 1), oid, out values);
    }

    /// <summary>The Extension SEQUENCEs of a certificate, or of a request's extensionRequest attribute.</summary>
    public static bool TryGetCertificateExtensions(this ITag tag, [NotNullWhen(true)] out IList<ITag>? extensions)
    {
        extensions = null;
        ITag? sequence = null;
        if (tag.IsCertificate())
        {
            sequence = Child(Tbs(tag)!.Children.FirstOrDefault(x => x.TagNumber == 0xA3), 0);
        }
        else if (IsRequest(tag))
        {
            var attributes = Tbs(tag)!.Children.FirstOrDefault(x => x.TagNumber == 0xA0);
            var request = attributes?.Children.FirstOrDefault(x => OidOf(Child(x, 0)) == EXTENSION_REQUEST_OID);
            sequence = Child(Child(request, 1), 0);
        }
        if (sequence?.TagNumber != SEQUENCE)
            return false;
        extensions = sequence.Children;
        return true;
    }

    /// <summary>Upper-case hex of the key identifier.</summary>
    public static bool TryGetSubjectKeyIdentifier(this ITag tag, [NotNullWhen(true)] out string? skid)
    {
        skid = ExtensionValue(tag, SUBJECT_KEY_IDENTIFIER_OID) is { TagNumber: 0x04 } value ? Convert.ToHexString(value.Content) : null;
        return skid != null;
    }

    /// <summary>Upper-case hex of the keyIdentifier field.</summary>
    public static bool TryGetAuthorityKeyIdentifier(this ITag tag, [NotNullWhen(true)] out string? akid)
    {
        var keyId = ExtensionValue(tag, AUTHORITY_KEY_IDENTIFIER_OID)?.Children.FirstOrDefault(x => x.TagNumber == 0x80);
        akid = keyId is null ? null : Convert.ToHexString(keyId.Content);
        return akid != null;
    }

    public static bool TryGetKeyUsage(this ITag tag, out KeyUsage keyUsage)
    {
        keyUsage = KeyUsage.None;
        if (ExtensionValue(tag, KEY_USAGE_OID) is not { TagNumber: 0x03, Content.Length: > 1 } bits)
            return false;
        keyUsage = (KeyUsage)(bits.Content[1] | (bits.Content.Length > 2 ? bits.Content[2] << 8 : 0));
        return true;
    }

    public static bool TryGetSubjectAlternativeName(this ITag tag, [NotNullWhen(true)] out List<ISanItem>? items)
    {
        items = null;
        if (ExtensionValue(tag, SUBJECT_ALTERNATIVE_NAME_OID) is not { TagNumber: SEQUENCE } names)
            return false;
        items = names.Children.Select(ToSanItem).ToList();
        return true;
    }

    private static ISanItem ToSanItem(ITag name)
    {
        var kind = (SanItemKind)(name.TagNumber & 0x1F);
        string ascii = Encoding.ASCII.GetString(name.Content);
        return kind switch
        {
            SanItemKind.OtherName => ToOtherName(name),
            SanItemKind.Rfc822Name => new Rfc822Name(ascii),
            SanItemKind.DnsName => new DnsName(ascii),
            SanItemKind.UniformResourceIdentifier => new UniformResourceIdentifier(ascii),
            SanItemKind.IPAddress => new Tags.San.IPAddress(new System.Net.IPAddress(name.Content).ToString()),
            SanItemKind.RegisteredID => new RegisteredID(OID.GetOrCreate(name.Content)),
            _ => new UnparsedSanItem(kind)
        };
    }

    /// <summary>otherName ::= SEQUENCE { type-id OID, value [0] EXPLICIT ANY }.</summary>
    private static ISanItem ToOtherName(ITag name)
    {
        var typeId = OID.GetOrCreate(name[0].Content);
        var value = Child(Child(name, 1), 0);
        string content = value is null ? "" : value.ContentToString();
        return typeId.Value switch
        {
            DortelorUserId.TypeOid => new DortelorUserId(content),
            DortelorIkMpsv.TypeOid => new DortelorIkMpsv(content),
            _ => new OtherName(typeId, content)
        };
    }

    /// <summary>The element inside the extnValue OCTET STRING of the extension with the OID.</summary>
    private static ITag? ExtensionValue(ITag tag, string oid)
    {
        if (!tag.TryGetCertificateExtensions(out var extensions))
            return null;
        var extension = extensions.FirstOrDefault(x => OidOf(Child(x, 0)) == oid);
        return extension?.Children[^1].Children.FirstOrDefault();
    }

    private static bool TryGetNameItem(ITag? name, string oid, [NotNullWhen(true)] out List<string>? values)
    {
        values = name?.Children
            .SelectMany(rdn => rdn.Children)
            .Where(x => OidOf(Child(x, 0)) == oid && x.Children.Count >= 2)
            .Select(x => x[1].ContentToString())
            .ToList();
        if (values is { Count: > 0 })
            return true;
        values = null;
        return false;
    }

    /// <summary>A SEQUENCE whose first element is a CertificationRequestInfo (version INTEGER, subject, key, ...).</summary>
    private static bool IsRequest(ITag tag)
        => tag.TagNumber == SEQUENCE && Tbs(tag) is { TagNumber: SEQUENCE } info && info.Children.Count >= 3
           && info[0].TagNumber == 0x02 && !tag.IsCertificate();

    private static ITag? Tbs(ITag tag) => Child(tag, 0);

    /// <summary>1 when the TBSCertificate starts with the explicit [0] version.</summary>
    private static int VersionOffset(ITag tbs) => tbs.Children.Count > 0 && tbs[0].TagNumber == 0xA0 ? 1 : 0;

    private static ITag? Child(ITag? tag, int index)
        => tag is not null && index < tag.Children.Count ? tag.Children[index] : null;

    private static string? OidOf(ITag? tag)
        => tag?.TagNumber == 0x06 ? OID.GetOrCreate(tag.Content).Value : null;
}
