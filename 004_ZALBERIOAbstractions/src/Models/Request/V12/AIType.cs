/*
 * Two values whose XML names equal their member names.
 */
using System.Xml.Serialization;

namespace ZALBERIO.Abstractions.Models.Request.V12;

public enum AIType
{
    [XmlEnum(Name = "IPPID")]
    IPPID,
    [XmlEnum(Name = "OLI_ID")]
    OLI_ID
}
