/*
 * Three payment kinds serialized by name; the remaining names alias Invoice, Cash or Card.
 */
using System.Text.Json.Serialization;

namespace ZALBERIO.Abstractions.Models.Request;

[JsonConverter(typeof(JsonStringEnumConverter))]
public enum PaymentType
{
    Invoice,
    Cash,
    Card,
    None = Invoice,
    PayParent = Invoice,
    Postal = Cash,
    Email = Card
}
