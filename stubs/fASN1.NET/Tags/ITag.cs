// Stand-in for fASN1.NET (outside ASN.1 library): one decoded BER/DER element.
namespace fASN1.NET.Tags;

public interface ITag
{
    /// <summary>The identifier octet: class bits, constructed bit and tag number, e.g. 48 for SEQUENCE.</summary>
    int TagNumber { get; }

    string TagName { get; }

    bool IsUniversal { get; }

    bool IsConstructed { get; }

    /// <summary>The content octets (without identifier and length).</summary>
    byte[] Content { get; }

    /// <summary>Inner elements: those of a constructed element, or the DER that an OCTET/BIT STRING encapsulates.</summary>
    IList<ITag> Children { get; }

    ITag this[int index] { get; }
}
