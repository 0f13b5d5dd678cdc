/*
 * Maps to XML "no" and "yes"; on is an alias of YES.
 */
using System.Xml.Serialization;

namespace ZALBERIO.Abstractions.Models.Request.V12;

public enum CertTransparencyType
{
    [XmlEnum(Name = "no")]
    NO,
    [XmlEnum(Name = "yes")]
    YES,
    on = YES
}
