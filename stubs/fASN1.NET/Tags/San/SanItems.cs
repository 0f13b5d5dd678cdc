// Stand-in for fASN1.NET (outside ASN.1 library): the GeneralName entries of a subject alternative name.
using fASN1.NET.Oid;

namespace fASN1.NET.Tags.San;

/// <summary>The GeneralName choices, numbered by their context tag.</summary>
public enum SanItemKind
{
    OtherName = 0,
    Rfc822Name = 1,
    DnsName = 2,
    X400Address = 3,
    DirectoryName = 4,
    EdiPartyName = 5,
    UniformResourceIdentifier = 6,
    IPAddress = 7,
    RegisteredID = 8
}

public interface ISanItem
{
    SanItemKind Kind { get; }
}

public abstract record SanItem(SanItemKind Kind) : ISanItem;

public record Rfc822Name(string Content) : SanItem(SanItemKind.Rfc822Name);

public record DnsName(string Content) : SanItem(SanItemKind.DnsName);

public record UniformResourceIdentifier(string Content) : SanItem(SanItemKind.UniformResourceIdentifier);

/// <summary>Content is the dotted IPv4 or the IPv6 text form.</summary>
public record IPAddress(string Content) : SanItem(SanItemKind.IPAddress);

public record RegisteredID(OID Content) : SanItem(SanItemKind.RegisteredID);

/// <summary>An otherName with a type this stand-in does not name; Content is its value as text.</summary>
public record OtherName(OID TypeId, string Content) : SanItem(SanItemKind.OtherName);

/// <summary>The CA's user id as an otherName of type 1.3.6.1.4.1.32473.1.2 (example arc, RFC 5612).</summary>
public record DortelorUserId(string Content) : SanItem(SanItemKind.OtherName)
{
    public const string TypeOid = "1.3.6.1.4.1.32473.1.2";
}

/// <summary>The IK MPSV number as an otherName of type 1.3.6.1.4.1.32473.1.3 (example arc, RFC 5612).</summary>
public record DortelorIkMpsv(string Content) : SanItem(SanItemKind.OtherName)
{
    public const string TypeOid = "1.3.6.1.4.1.32473.1.3";
}

/// <summary>X.400 address, directory name and EDI party name, kept by kind only.</summary>
public record UnparsedSanItem(SanItemKind Kind) : SanItem(Kind);
