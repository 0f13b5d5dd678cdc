// Stand-in for fASN1.NET (outside ASN.1 library): an object identifier in dotted and encoded form,
// one cached instance per value.
using System.Collections.Concurrent;
using System.Formats.Asn1;

namespace fASN1.NET.Oid;

public sealed class OID
{
    private static readonly ConcurrentDictionary<string, OID> _cache = new();

    private OID(string value, byte[] byteValue)
    {
        Value = value;
        ByteValue = byteValue;
        FriendlyName = new System.Security.Cryptography.Oid(value).FriendlyName;
    }

    /// <summary>Dotted form, e.g. "2.5.29.37".</summary>
    public string Value { get; }

    /// <summary>The content octets of the encoded OBJECT IDENTIFIER.</summary>
    public byte[] ByteValue { get; }

    /// <summary>The name .NET knows for the OID, or null.</summary>
    public string? FriendlyName { get; }

    public static OID GetOrCreate(string value)
        => _cache.GetOrAdd(value, v =>
        {
            var writer = new AsnWriter(AsnEncodingRules.DER);
            writer.WriteObjectIdentifier(v);
            byte[] encoded = writer.Encode();
            AsnDecoder.ReadEncodedValue(encoded, AsnEncodingRules.DER, out int offset, out int length, out _);
            return new OID(v, encoded.AsSpan(offset, length).ToArray());
        });

    /// <summary>From the content octets of an OBJECT IDENTIFIER.</summary>
    public static OID GetOrCreate(byte[] content)
    {
        string value = AsnDecoder.ReadObjectIdentifier(Wrap(content), AsnEncodingRules.DER, out _);
        return GetOrCreate(value);
    }

    private static byte[] Wrap(byte[] content)
    {
        // Identifier 0x06 and a definite length in front of the content.
        var writer = new AsnWriter(AsnEncodingRules.DER);
        writer.WriteOctetString(content);
        byte[] encoded = writer.Encode();
        encoded[0] = 0x06;
        return encoded;
    }

    public override string ToString() => Value;
}
