/*
 * Lower-case XML payment kinds; here CASH is 0, whereas Invoice is 0 in Request.PaymentType.
 */
using System.Xml.Serialization;

namespace ZALBERIO.Abstractions.Models.Request.V12;

public enum PaymentType
{
    [XmlEnum(Name = "cash")]
    CASH,
    [XmlEnum(Name = "invoice")]
    INVOICE,
    [XmlEnum(Name = "card")]
    CARD
}
