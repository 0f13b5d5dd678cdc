/*
 * VAT flag serialized to XML as "0" for NO_DPH and "1" for WITH_DPH.
 */
using System.Xml.Serialization;

namespace ZALBERIO.Abstractions.Models.Request.V12;

public enum VatType
{
    [XmlEnum(Name = "0")]
    NO_DPH,
    [XmlEnum(Name = "1")]
    WITH_DPH
}
