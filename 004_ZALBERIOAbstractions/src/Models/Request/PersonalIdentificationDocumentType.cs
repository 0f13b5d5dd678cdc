/*
 * Identity document kinds serialized by name; only IdCard and Passport are distinct values, and
 * the rest are aliases.
 */
using System.Text.Json.Serialization;

namespace ZALBERIO.Abstractions.Models.Request;

[JsonConverter(typeof(JsonStringEnumConverter))]
public enum PersonalIdentificationDocumentType
{
    IdCard,
    Passport,
    IDCard = IdCard,
    Idc = IdCard,
    PersonalIdentityCard = IdCard,
    Pas = Passport
}
