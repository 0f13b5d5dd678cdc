namespace ZALBERIO.Abstractions.Models.Plugins;

/// <summary>
/// Describes a plugin assembly; AssemblyLocation is left out of JSON serialization.
/// </summary>
public record RaAssemblyPluginManifest(string Name, string Version, string AssemblyHash, string AssemblyName, [property: System.Text.Json.Serialization.JsonIgnore] string AssemblyLocation);
