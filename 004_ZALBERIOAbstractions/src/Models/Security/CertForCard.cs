/*
 * Carries a PEM certificate text and whether to import or delete it.
 */
namespace ZALBERIO.Abstractions.Models.Security;

public record CertForCard(string Pem, CertForCard.Action Operation)
{
    public enum Action { Import, Delete }
}
