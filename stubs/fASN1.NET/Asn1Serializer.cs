// Stand-in for fASN1.NET (outside ASN.1 library): decodes BER/DER into an ITag tree through
// System.Formats.Asn1, and prints a tree as indented text.
using System.Diagnostics.CodeAnalysis;
using System.Formats.Asn1;
using System.Text;
using fASN1.NET.ContentParsing;
using fASN1.NET.Tags;

namespace fASN1.NET;

public static class Asn1Serializer
{
    /// <summary>Decodes one element; throws AsnContentException when the data is not valid BER.</summary>
    public static ITag Deserialize(byte[] data)
    {
        var tag = Read(data, AsnEncodingRules.BER, out int consumed);
        return tag;
    }

    public static ITag Deserialize(Stream stream)
    {
        using var ms = new MemoryStream();
        stream.CopyTo(ms);
        return Deserialize(ms.ToArray());
    }

    public static bool TryDeserialize(byte[] data, [NotNullWhen(true)] out ITag? tag)
        => TryDeserialize(data, out tag, out _);

    public static bool TryDeserialize(byte[] data, [NotNullWhen(true)] out ITag? tag, [NotNullWhen(false)] out string? errorMessage)
    {
        try
        {
            tag = Deserialize(data);
            errorMessage = null;
            return true;
        }
        catch (Exception e) when (e is AsnContentException or ArgumentException)
        {
            tag = null;
            errorMessage = e.Message;
            return false;
        }
    }

    /// <summary>One line per element, children indented by two spaces; primitive values as text.</summary>
    public static string TagToString(ITag tag)
    {
        var sb = new StringBuilder();
        Append(sb, tag, 0);
        return sb.ToString();
    }

    private static void Append(StringBuilder sb, ITag tag, int depth)
    {
        sb.Append(' ', depth * 2).Append(tag.TagName);
        if (tag.Children.Count == 0)
            sb.Append(' ').Append(tag.ContentToString());
        sb.AppendLine();
        foreach (var child in tag.Children)
            Append(sb, child, depth + 1);
    }

    private static ITag Read(ReadOnlySpan<byte> data, AsnEncodingRules rules, out int consumed)
    {
        Asn1Tag asnTag = Asn1Tag.Decode(data, out int tagLength);
        AsnDecoder.ReadEncodedValue(data, rules, out int contentOffset, out int contentLength, out consumed);
        var content = data.Slice(contentOffset, contentLength);

        int tagNumber = ((int)asnTag.TagClass) | (asnTag.IsConstructed ? 0x20 : 0) | Math.Min(asnTag.TagValue, 0x1F);
        IList<ITag> children;
        if (asnTag.IsConstructed)
            children = ReadAll(content, rules);
        else if (asnTag.TagClass == TagClass.Universal && asnTag.TagValue == 4)
            children = TryReadEncapsulated(content);
        else if (asnTag.TagClass == TagClass.Universal && asnTag.TagValue == 3 && content.Length > 1 && content[0] == 0)
            children = TryReadEncapsulated(content[1..]);
        else
            children = [];
        return new Tag(tagNumber, content.ToArray(), children);
    }

    private static List<ITag> ReadAll(ReadOnlySpan<byte> data, AsnEncodingRules rules)
    {
        var list = new List<ITag>();
        while (data.Length > 0)
        {
            list.Add(Read(data, rules, out int consumed));
            data = data[consumed..];
        }
        return list;
    }

    /// <summary>An OCTET or BIT STRING whose whole content is DER is shown with that DER as children.</summary>
    private static IList<ITag> TryReadEncapsulated(ReadOnlySpan<byte> content)
    {
        if (content.Length < 2)
            return [];
        try
        {
            return ReadAll(content, AsnEncodingRules.DER);
        }
        catch (Exception e) when (e is AsnContentException or ArgumentException)
        {
            return [];
        }
    }
}
