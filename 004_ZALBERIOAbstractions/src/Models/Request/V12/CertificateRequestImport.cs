/*
 * XmlSerializer model of the import document: a DORTELOR root, then a Request with product
 * attributes, then a Header and a Body. The Body may hold a Qualified section, a Commercial
 * section, or both. The two sections share the CertificateRequestBase children and differ only in
 * the type of their inner Request element.
 */
using System.Xml;
using System.Xml.Serialization;

namespace ZALBERIO.Abstractions.Models.Request.V12;

/// <summary>
/// The document root is "DORTELOR", holding at most one Request.
/// </summary>
[XmlRoot("DORTELOR")]
public class SolveTo
{
    [XmlElement("Request")] public RootRequest? RootRequest { get; set; }
}

[XmlRoot("Request")]
public class RootRequest
{
    [XmlAttribute("product_name")] public string? ProductName { get; set; }

    [XmlAttribute("product_version")] public string? ProductVersion { get; set; }

    [XmlElement("Header")] public Header? Header { get; set; }

    [XmlElement("Body")] public Body? Body { get; set; }
}

[XmlRoot("Header")]
public class Header
{
    /// <summary>
    /// Not nullable, unlike the other elements in this model.
    /// </summary>
    [XmlElement("Type")] public HeaderType Type { get; set; }
    [XmlElement("Client")] public string? Client { get; set; }
}

[XmlRoot("Type")]
public class HeaderType
{
    [XmlAttribute("version")] public string? Version { get; set; }
    /// <summary>
    /// Holds the element's text, while version comes from an attribute on the same Type element.
    /// </summary>
    [XmlText] public string? Text { get; set; }
}

[XmlRoot("Body")]
public class Body
{
    [XmlElement("Qualified")] public Qualified? Qualified { get; set; }

    [XmlElement("Commercial")] public Commercial? Commercial { get; set; }
}

public abstract class CertificateRequestBase
{
    [XmlElement("CSP")] public CSP? CSP { get; set; }

    [XmlElement("User")] public User? User { get; set; }

    /// <summary>
    /// Captures a PluginData element as raw XML without binding it to a type, leaving its contents
    /// for other code to read.
    /// </summary>
    [XmlAnyElement("PluginData")] public XmlElement? PluginData { get; set; }

    /// <summary>
    /// Without a wrapper element, each repeated ApplicationIdentity sibling becomes one list entry.
    /// </summary>
    [XmlElement("ApplicationIdentity")] public List<ApplicationIdentity>? ApplicationIdentities { get; set; }

    [XmlElement("BillingData")] public BillingData? BillingData { get; set; }
}

[XmlRoot("Qualified")]
public class Qualified : CertificateRequestBase
{
    [XmlElement("Request")] public RequestQualified? Request { get; set; }
}

[XmlRoot("Commercial")]
public class Commercial : CertificateRequestBase
{
    [XmlElement("Request")] public RequestCommercial? Request { get; set; }
}
