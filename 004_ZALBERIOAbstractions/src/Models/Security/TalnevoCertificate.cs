/*
 * Extends X509Certificate2 with lazily computed views read from an ASN.1 tree of its raw bytes.
 * These views are subject and issuer name items, key identifiers, the first policy OID, SAN
 * values, a card number from the Netscape comment extension and a decimal serial. Asn1 parses the
 * tree once on first use, and every ASN.1-based getter reads from it. Each property caches its
 * result with ??=, so a result that comes out null is computed again on later reads. The three SAN
 * properties share ParseSanItems, which fills all three fields in one pass, and JsonIgnore keeps
 * every derived value out of JSON output.
 */
using System.Numerics;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using ELRIVO.Utils;
using fASN1.NET;
using fASN1.NET.ContentParsing;
using fASN1.NET.Oid;
using fASN1.NET.Tags;
using fASN1.NET.Tags.San;

namespace ZALBERIO.Abstractions.Models.Security;

public class TalnevoCertificate : X509Certificate2
{
    /// <summary>
    /// A subject serial-number value must start with this prefix to be returned by
    /// GetSubjectDortelorSerialNumber.
    /// </summary>
    private const string SERIAL_NUMBER_DORTELOR_START_WITH = "DORTELOR";

    /// <summary>
    /// Encoded OID bytes, compared with each extension's first child to locate that extension.
    /// </summary>
    private static readonly byte[] _certificateExtensionsOidSequence = OID.GetOrCreate("2.5.29.32").ByteValue;
    private static readonly byte[] _netscapeCommentOidSequence = OID.GetOrCreate("2.16.840.1.113730.1.13").ByteValue;

    /// <summary>
    /// Filled on the first Asn1 read and shared by every ASN.1-based getter.
    /// </summary>
    private ITag? _asn1;

    private string? _commonName;

    private string? _organization;

    private string? _skid;

    private string? _akid;

    private string? _certificatePolicy;

    private DORTELORCertIntercon? _intercon;

    private string? _dortelorUserId;

    private string? _ikMpsv;

    private string? _email;

    private string? _cardNumber;

    private string? _serialNumberDec;

    private string? _subjectDortelorSerialNumber;

    private List<SubjectItem>? _subjectNameParsed;

    private List<SubjectItem>? _issuerNameParsed;

    /// <summary>
    /// Each constructor only forwards to the matching X509Certificate2 constructor; nothing is
    /// parsed until a property is read.
    /// </summary>
    public TalnevoCertificate(byte[] rawData)
        : base(rawData)
    {
    }

    public TalnevoCertificate(nint handle)
        : base(handle)
    {
    }

    public TalnevoCertificate(ReadOnlySpan<byte> rawData)
        : base(rawData)
    {
    }

    public TalnevoCertificate(X509Certificate certificate)
        : base(certificate)
    {
    }

    public TalnevoCertificate(string fileName)
        : base(fileName)
    {
    }

    public TalnevoCertificate(byte[] rawData, string? password)
        : base(rawData, password)
    {
    }

    public TalnevoCertificate(string fileName, string? password)
        : base(fileName, password)
    {
    }

    public TalnevoCertificate(byte[] rawData, string? password, X509KeyStorageFlags keyStorageFlags)
        : base(rawData, password, keyStorageFlags)
    {
    }

    public TalnevoCertificate(ReadOnlySpan<byte> rawData, ReadOnlySpan<char> password, X509KeyStorageFlags keyStorageFlags = X509KeyStorageFlags.DefaultKeySet)
        : base(rawData, password, keyStorageFlags)
    {
    }

    public TalnevoCertificate(string fileName, ReadOnlySpan<char> password, X509KeyStorageFlags keyStorageFlags = X509KeyStorageFlags.DefaultKeySet)
        : base(fileName, password, keyStorageFlags)
    {
    }

    public TalnevoCertificate(string fileName, string? password, X509KeyStorageFlags keyStorageFlags)
        : base(fileName, password, keyStorageFlags)
    {
    }

    [JsonIgnore]
    public ITag Asn1
        => _asn1 ??= Asn1Serializer.Deserialize(RawData);

    [JsonIgnore]
    public string CommonName
        => _commonName ??= GetCommonName();

    [JsonIgnore]
    public string Organization
        => _organization ??= GetOrganization();

    [JsonIgnore]
    public string SubjectKeyIdentifier
        => _skid ??= GetSkid();

    [JsonIgnore]
    public string AuthorityKeyIdentifier
        => _akid ??= GetAkid();

    [JsonIgnore]
    public string CertificatePolicy
        => _certificatePolicy ??= GetCertificatePolicy(this);

    [JsonIgnore]
    public DORTELORCertIntercon? Interconnection
        => _intercon ??= GetInterconnection();

    /// <summary>
    /// Compares only NotAfter with the current local time; NotBefore is not checked.
    /// </summary>
    [JsonIgnore]
    public bool IsTimeValid
        => NotAfter > DateTime.Now;

    /// <summary>
    /// While the field is null, ParseSanItems fills all three SAN fields before it is returned; if
    /// the SAN lacks this entry, every read parses again.
    /// </summary>
    [JsonIgnore]
    public string? DortelorUserId
        => _dortelorUserId.WhenNull(ParseSanItems, () => _dortelorUserId);

    [JsonIgnore]
    public string? IkMpsv
        => _ikMpsv.WhenNull(ParseSanItems, () => _ikMpsv);

    [JsonIgnore]
    public string? Email
        => _email.WhenNull(ParseSanItems, () => _email);

    /// <summary>
    /// Číslo karty na které je uložený certifikát.
    /// </summary>
    [JsonIgnore]
    public string? CardNumber
        => _cardNumber ??= GetCardNumberFromNetscapeComment();

    /// <summary>
    /// Sériové číslo k desítkové soustavě.
    /// </summary>
    [JsonIgnore]
    public string SerialNumberDec
        => _serialNumberDec ??= (Numbers.TryHexToDec(SerialNumber, out BigInteger serialNumberDec) ? serialNumberDec.ToString() : SerialNumber);

    [JsonIgnore]
    public string? SubjectDortelorSerialNumber
        => _subjectDortelorSerialNumber ??= GetSubjectDortelorSerialNumber();

    [JsonIgnore]
    public List<SubjectItem> SubjectNameParsed
        => _subjectNameParsed ??= ParseSubjectName(false);

    [JsonIgnore]
    public List<SubjectItem> IssuerNameParsed
        => _issuerNameParsed ??= ParseSubjectName(true);

    /// <summary>
    /// Uncached; a certificate without the identifier yields null, which SubjectKeyIdentifier then
    /// recomputes on each read.
    /// </summary>
    public string? GetSkid()
        => Asn1.TryGetSubjectKeyIdentifier(out string? skid) ? skid : null;

    private string? GetAkid()
        => Asn1.TryGetAuthorityKeyIdentifier(out string? akid) ? akid : null;

    private string? GetSubjectDortelorSerialNumber()
    {
        if (!Asn1.TryGetCertificateSubjectItem("2.5.4.5", false, out List<string>? result))
            return null;

        return result.FirstOrDefault(x => x.StartsWith(SERIAL_NUMBER_DORTELOR_START_WITH));
    }

    /// <summary>
    /// Each child of the encoded name is a set, and only the first element of each set is read, as
    /// OID then value. Sets that are empty or whose element has fewer than two children are
    /// skipped. The result is empty if the tree is not a certificate or the name bytes fail to
    /// parse.
    /// </summary>
    private List<SubjectItem> ParseSubjectName(bool forIssuer)
    {
        List<SubjectItem> list = new List<SubjectItem>();
        if (!Asn1.IsCertificate())
            return list;
        if (!Asn1Serializer.TryDeserialize((forIssuer ? IssuerName : SubjectName).RawData, out var tag))
            return list;
        foreach (ITag child in tag.Children)
            if (child.Children.Count >= 1)
            {
                ITag tag2 = child.Children[0];
                if (tag2.Children.Count >= 2)
                {
                    ITag tag3 = tag2.Children[0];
                    ITag tag4 = tag2.Children[1];
                    OID oid = OID.GetOrCreate(tag3.Content);
                    string value = tag4.ContentToString();
                    list.Add(new SubjectItem(oid.Value, value));
                }
            }

        return list;
    }

    /// <summary>
    /// This is static so plain X509Certificate2 instances work too, and TalnevoCertificate reuses
    /// its cached tree. It returns the first policy OID, or null.
    /// </summary>
    public static string? GetCertificatePolicy(X509Certificate2 certificate)
    {
        ITag? asn1;
        if (certificate is TalnevoCertificate talnevoCertificate)
        {
            asn1 = talnevoCertificate.Asn1;
        }
        else
        {
            asn1 = Asn1Serializer.Deserialize(certificate.RawData);
        }
        if (!asn1.TryGetCertificateExtensions(out var items))
            return null;
        // Descends from the matching extension through its second child and that child's first
        // child to the first entry of the policy list; no match gives null.
        ITag? tag = items.FirstOrDefault(x => x.Children[0].Content.SequenceEqual(_certificateExtensionsOidSequence))?.Children[1].Children[0].Children.FirstOrDefault();
        // The entry must be a SEQUENCE (tag 48) with children, and its first child must be an
        // OBJECT IDENTIFIER (tag 6). Only the first policy is returned.
        if (tag is null or { TagNumber: not 48 } || tag.Children is null or { Count: 0 })
            return null;
        ITag? tag2 = tag.Children.FirstOrDefault();
        if (tag2?.TagNumber != 6)
            return null;
        return OID.GetOrCreate(tag2.Content).Value;
    }

    private DORTELORCertIntercon? GetInterconnection()
    {
        if (!Asn1.TryGetDORTELORCertIntercon(out DORTELORCertIntercon value))
            return null;
        return value;
    }

    /// <summary>
    /// A repeated item type overwrites the earlier one, so the last wins. Other SAN item types are
    /// ignored, and fields with no match stay null.
    /// </summary>
    private void ParseSanItems()
    {
        if (!Asn1.TryGetSubjectAlternativeName(out List<ISanItem>? items))
            return;
        foreach (ISanItem item in items)
        {
            switch (item)
            {
                case DortelorUserId dortelorUserId:
                    _dortelorUserId = dortelorUserId.Content;
                    break;
                case DortelorIkMpsv dortelorIkMpsv:
                    _ikMpsv = dortelorIkMpsv.Content;
                    break;
                case Rfc822Name rfc822Name:
                    _email = rfc822Name.Content;
                    break;
            }
        }
    }

    private string? GetCardNumberFromNetscapeComment()
    {
        if (!Asn1.TryGetCertificateExtensions(out IList<ITag> items))
            return null;
        // Decodes the matching extension tag's content as ASCII; it returns null when there are no
        // extensions or no match.
        ITag? tag = items.FirstOrDefault(
            x => x.Children[0].Content.SequenceEqual(_netscapeCommentOidSequence));
        if (tag is null)
            return null;
        return Encoding.ASCII.GetString(tag.Content);
    }

    private string GetCommonName()
        => GetNameInfo(X509NameType.SimpleName, false);

    private string GetOrganization()
    {
        // Returns the first Organization value; when it is absent the result is null despite the
        // type, so the lookup repeats on each read.
        if (!Asn1.TryGetCertificateSubjectItem(SubjectItemKind.Organization, false, out List<string>? result))
            return default!;
        return result[0];
    }

    public static TalnevoCertificate FromX509Certificate2(X509Certificate2 certificate)
        => new(certificate);

    public static TalnevoCertificate CreateFromPem(string pem)
    {
        // Invalid PEM throws from X509Certificate2.CreateFromPem; the result starts with empty
        // caches.
        return new TalnevoCertificate(X509Certificate2.CreateFromPem(pem));
    }
}
