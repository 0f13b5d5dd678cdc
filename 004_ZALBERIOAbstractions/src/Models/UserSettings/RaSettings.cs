/*
 * Pairs a CodeRA with a location string; equal fields mean equal settings.
 */
using ZALBERIO.Abstractions.Services.Security;


namespace ZALBERIO.Abstractions.Models.UserSettings;

public record RaSettings(CodeRA Ra, string Location);
