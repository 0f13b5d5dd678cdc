using System.Text.Json.Serialization;

namespace ZALBERIO.Abstractions.Models.Request;

/// <summary>
/// Serialized by name, so renaming a member changes the JSON text, and text with the old name no
/// longer parses.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum Profile 
{
    SELF_EMPLOYED, // Samostatně výdělečně činná fyzická osoba
    NATURAL_PERSON, // Fyzická osoba
    PSEUDONYM, // Pseudonym
    EMPLOYEE, // Zaměstnanec
    GOVERNMENT_AUTHORITY_ORG, // Orgán veřejné moci
    LEGAL_ENTITY, // Právnická osoba
    EMPLOYEE_PROJECT, // Zaměstnanec pro projekt
    RA_OPERATOR, // Operátor RA
    SERVER,
    DALNEVIO_ELB,
    DALNEVIO_FLEXIMS,
    DALNEVIO_REMOTESIGN,
    ELVORIA_REMOTESIGN,
    NATURAL_PERSON_TITLE,
    REMOTESIGN_DESKTOP,
    REMOTESIGN_MOBILE,
    MANDATE,
    OZPO = NATURAL_PERSON,
    Qualified = NATURAL_PERSON,
    ZerifikatAdvokat = EMPLOYEE
}
