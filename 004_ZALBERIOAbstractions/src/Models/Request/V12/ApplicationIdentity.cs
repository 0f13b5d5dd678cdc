/*
 * XmlSerializer shape of an ApplicationIdentity element with optional AIID, Value and Type
 * children.
 */
using System.Xml.Serialization;

namespace ZALBERIO.Abstractions.Models.Request.V12;

[XmlRoot("ApplicationIdentity")]
public class ApplicationIdentity
{
    [XmlElement("AIID")] public string? AIID { get; set; }
    [XmlElement("Value")] public string? Value { get; set; }
    [XmlElement("Type")] public AIType? Type { get; set; }
}
