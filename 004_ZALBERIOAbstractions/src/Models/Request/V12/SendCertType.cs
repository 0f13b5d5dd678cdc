/*
 * Send modes serialized to XML as the digit strings "0", "1" and "2".
 */
using System.Xml.Serialization;

namespace ZALBERIO.Abstractions.Models.Request.V12;

public enum SendCertType
{
    [XmlEnum(Name = "0")]
    DONT_SEND,
    [XmlEnum(Name = "1")]
    SEND_OPEN,
    [XmlEnum(Name = "2")]
    SEND_ZIP
}
