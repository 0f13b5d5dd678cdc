/*
 * INITIAL and RENEVAL serialize to XML as "0" and "1".
 */
using System.Xml.Serialization;

namespace ZALBERIO.Abstractions.Models.Request.V12;

public enum RenewalType
{
    [XmlEnum(Name = "0")]
    INITIAL,
    [XmlEnum(Name = "1")]
    RENEVAL
}
