/*
 * Three XML-mapped values, PNO, IDC and PAS, each under its own name.
 */
using System.Xml.Serialization;

namespace ZALBERIO.Abstractions.Models.Request.V12;

public enum SNType
{
    [XmlEnum(Name = "PNO")]
    PNO,
    [XmlEnum(Name = "IDC")]
    IDC,
    [XmlEnum(Name = "PAS")]
    PAS,
}
