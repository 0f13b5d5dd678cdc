using System.Text.Json.Serialization;

namespace ZALBERIO.Abstractions.Models.Request;

/// <summary>
/// Serialized by name. Members have no explicit values, so new ones belong at the end to keep
/// existing numbers.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum NiaPersonalIdentificationDocumentType 
{
    IdCard, // Občanský průkaz
    Passport, // Pas
    PermanentResidencePermit, // Povolení k trvalému pobytu
    TemporaryResidencePermit, // Povolení k přechodnému pobytu
    ResidencePermit, // Pobytová karta
    VisaSticker, // Nálepka na vízu
    BridgingResidenceSticker, // Nálepka na vízu pro překlenutí doby vydání potvrzení o přechodném pobytu
    
    /// <summary>PNO4.1.3 Cestovní doklad</summary>
    TravelDocument, 
    PersonInterimResidencePermit = TemporaryResidencePermit,
    DriverLicense = 8,
    Mdcr = 9,
    PermitForStayOfExpatriateForScientificReasons = 10,
    ResidentCard = 11,
}
