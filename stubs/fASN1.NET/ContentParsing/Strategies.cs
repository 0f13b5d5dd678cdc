// Stand-in for fASN1.NET (outside ASN.1 library): turns the content octets of a primitive element
// into text, chosen by the universal tag number.
using System.Numerics;
using System.Text;
using fASN1.NET.Oid;
using fASN1.NET.Tags;

namespace fASN1.NET.ContentParsing;

public interface IContentParsingStrategy
{
    string Parse(byte[] content);
}

/// <summary>Upper-case hex without separators.</summary>
public class OctetStringParsingStrategy : IContentParsingStrategy
{
    public static OctetStringParsingStrategy Default { get; } = new();

    public string Parse(byte[] content) => Convert.ToHexString(content);
}

public class EncodingParsingStrategy(Encoding encoding) : IContentParsingStrategy
{
    public string Parse(byte[] content) => encoding.GetString(content);
}

public class IntegerParsingStrategy : IContentParsingStrategy
{
    public string Parse(byte[] content) => new BigInteger(content, isUnsigned: false, isBigEndian: true).ToString();
}

public class BooleanParsingStrategy : IContentParsingStrategy
{
    public string Parse(byte[] content) => content.Length > 0 && content[0] != 0 ? "true" : "false";
}

public class OidParsingStrategy : IContentParsingStrategy
{
    public string Parse(byte[] content) => OID.GetOrCreate(content).Value;
}

public class StrategyLocator
{
    public static StrategyLocator Default { get; } = new();

    private static readonly IContentParsingStrategy _ascii = new EncodingParsingStrategy(Encoding.ASCII);

    /// <summary>The strategy for a universal tag number (0-31); hex for the ones without text form.</summary>
    public IContentParsingStrategy GetStrategy(int universalTagNumber) => universalTagNumber switch
    {
        1 => new BooleanParsingStrategy(),
        2 or 10 => new IntegerParsingStrategy(),
        6 => new OidParsingStrategy(),
        12 => new EncodingParsingStrategy(Encoding.UTF8),
        18 or 19 or 22 or 23 or 24 or 26 => _ascii,
        20 => new EncodingParsingStrategy(Encoding.Latin1),
        28 => new EncodingParsingStrategy(new UTF32Encoding(bigEndian: true, byteOrderMark: false)),
        30 => new EncodingParsingStrategy(Encoding.BigEndianUnicode),
        _ => OctetStringParsingStrategy.Default
    };
}

public static class TagContentExtensions
{
    /// <summary>Universal elements by their tag number; other classes as hex.</summary>
    public static string ContentToString(this ITag tag)
        => tag.IsUniversal
            ? StrategyLocator.Default.GetStrategy(tag.TagNumber & 0x1F).Parse(tag.Content)
            : OctetStringParsingStrategy.Default.Parse(tag.Content);
}
