// Stand-in for fASN1.NET (outside ASN.1 library): the element type that Asn1Serializer builds.
namespace fASN1.NET.Tags;

public class Tag : ITag
{
    public Tag(int tagNumber, byte[] content, IList<ITag> children)
    {
        TagNumber = tagNumber;
        Content = content;
        Children = children;
    }

    public int TagNumber { get; }

    public string TagName => TagNames.GetName(TagNumber);

    public bool IsUniversal => (TagNumber & 0xC0) == 0;

    public bool IsConstructed => (TagNumber & 0x20) != 0;

    public byte[] Content { get; }

    public IList<ITag> Children { get; }

    public ITag this[int index] => Children[index];

    public override string ToString() => TagName;
}

internal static class TagNames
{
    public static string GetName(int tagNumber)
    {
        int number = tagNumber & 0x1F;
        return (tagNumber & 0xC0) switch
        {
            0x00 => number switch
            {
                1 => "BOOLEAN",
                2 => "INTEGER",
                3 => "BIT STRING",
                4 => "OCTET STRING",
                5 => "NULL",
                6 => "OBJECT IDENTIFIER",
                10 => "ENUMERATED",
                12 => "UTF8String",
                16 => "SEQUENCE",
                17 => "SET",
                18 => "NumericString",
                19 => "PrintableString",
                20 => "TeletexString",
                22 => "IA5String",
                23 => "UTCTime",
                24 => "GeneralizedTime",
                26 => "VisibleString",
                28 => "UniversalString",
                30 => "BMPString",
                _ => $"UNIVERSAL {number}"
            },
            0x40 => $"[APPLICATION {number}]",
            0x80 => $"[{number}]",
            _ => $"[PRIVATE {number}]"
        };
    }
}
