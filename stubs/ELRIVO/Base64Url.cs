// Stand-in for ELRIVO.Base64Url: a text carried as Base64Url (RFC 4648, section 5, without padding)
// of its UTF-8 bytes, so that it can stand in a route's path segment.
using System.Text;

namespace ELRIVO;

public sealed class Base64Url
{
    private readonly string _value;

    private Base64Url(string value) => _value = value;

    public static Base64Url FromDataString(string data) =>
        new(System.Buffers.Text.Base64Url.EncodeToString(Encoding.UTF8.GetBytes(data)));

    /// <summary>Takes a Base64Url text; one that doesn't decode throws <see cref="FormatException" />.</summary>
    public static Base64Url Parse(string base64Url)
    {
        System.Buffers.Text.Base64Url.DecodeFromChars(base64Url);
        return new Base64Url(base64Url);
    }

    public override string ToString() => _value;

    /// <summary>The Base64Url text, or with <paramref name="urlDecode" /> the text it carries.</summary>
    public string ToString(bool urlDecode) =>
        urlDecode ? Encoding.UTF8.GetString(System.Buffers.Text.Base64Url.DecodeFromChars(_value)) : _value;
}
