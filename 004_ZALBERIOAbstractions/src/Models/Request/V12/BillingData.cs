/*
 * XmlSerializer shape of a BillingData element. Its optional children are pay-parent id, payment
 * type, VAT type, address and company, each mapped to a nullable property.
 */
using System.Xml.Serialization;

namespace ZALBERIO.Abstractions.Models.Request.V12;

[XmlRoot("BillingData")]
public class BillingData
{
    [XmlElement("PayParentID")] public string? PayParentId { get; set; }
    [XmlElement("PaymentType")] public PaymentType? PaymentType { get; set; }
    [XmlElement("Vat")] public VatType? Vat { get; set; }
    [XmlElement("Address")] public Location? Address { get; set; }
    [XmlElement("Company")] public Company? Company { get; set; }
}
