/*
 * Plugin with an auto-run flag; JsonConstructor marks a private parameterless constructor that
 * starts from null and false.
 */
using ZALBERIO.Abstractions.Models.Plugins;
using System.Text.Json.Serialization;

namespace ZALBERIO.Abstractions.Services.Plugins;

public record RaOutPluginExecutionConfig(RaOutPlugin Plugin, bool AutoRun)
{
    [JsonConstructor] private RaOutPluginExecutionConfig() : this(null!, false)
    {
    }
}
