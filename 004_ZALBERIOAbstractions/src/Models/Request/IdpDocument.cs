/*
 * Immutable record of an identity document's id, type, number and issuer.
 */
namespace ZALBERIO.Abstractions.Models.Request
{
    public record IdpDocument(int Id, NiaPersonalIdentificationDocumentType DocumentType, string DocumentNumber,
        string DocumentIssuer);
}
