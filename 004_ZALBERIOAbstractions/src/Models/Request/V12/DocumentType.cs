/*
 * Identity document codes for XML; each member serializes under its own three-letter name, valued
 * 0 to 7.
 */
using System.Xml.Serialization;

namespace ZALBERIO.Abstractions.Models.Request.V12;

public enum DocumentType
{
    [XmlEnum(Name = "IDC")]
    IDC,
    [XmlEnum(Name = "PAS")]
    PAS,
    [XmlEnum(Name = "PRP")]
    PRP,
    [XmlEnum(Name = "TRP")]
    TRP,
    [XmlEnum(Name = "REP")]
    REP,
    [XmlEnum(Name = "VIS")]
    VIS,
    [XmlEnum(Name = "BRL")]
    BRL,
    [XmlEnum(Name = "TRC")]
    TRC
}
