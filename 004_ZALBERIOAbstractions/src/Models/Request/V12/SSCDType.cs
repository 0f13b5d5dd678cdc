/*
 * Tri-state written to XML as text: unknown (0), true and false.
 */
using System.Xml.Serialization;

namespace ZALBERIO.Abstractions.Models.Request.V12;

public enum SSCDType
{
    [XmlEnum(Name = "unknown")]
    UNKNOWN,
    [XmlEnum(Name = "true")]
    TRUE,
    [XmlEnum(Name = "false")]
    FALSE
}
