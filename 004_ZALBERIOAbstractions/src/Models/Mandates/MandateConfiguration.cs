/*
 * Mandate settings as a positional record with value equality; the last two parameters are
 * optional.
 */
namespace ZALBERIO.Abstractions.Models.Mandates;

public record MandateConfiguration(
    string MandateId,
    string MandateName,
    string PayparentId,
    string PayparentName,
    string ConfigurationDataBase64String,
    bool MandateInfoMustNotBeInSubject = false,
    string ConfigurationDesc = "");
