/*
 * Models a plugin for JSON exchange: an id, a name and a list of details, each pairing a plugin
 * version with a TalnevoVersion and a download URL. JSON names are fixed by attributes, and
 * System.Text.Json builds instances through the annotated constructor.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Runtime.CompilerServices;


namespace ZALBERIO.Abstractions.Models.Plugins
{
     public class PluginInfo
    {
        [JsonPropertyName("id")]
        public string Id { get; set; } = string.Empty;

        [JsonPropertyName("name")]
        public string Name { get; set; } = string.Empty;

        [JsonPropertyName("details")]
        public IList<PluginDetail> Details { get; set; } = new List<PluginDetail>();

        /// <summary>
        /// System.Text.Json matches JSON keys to these parameters by name. Whatever the constructor
        /// receives replaces the property initializers, so an absent details key leaves Details
        /// null rather than an empty list.
        /// </summary>
        [JsonConstructor]
        public PluginInfo(string id, string name, IList<PluginDetail> details)
        {
            Id = id;
            Name = name;
            Details = details;
        }
    }

    public record PluginDetail(
        [property: JsonPropertyName("pluginVersion")] 
        string PluginVersion, 
        [property: JsonPropertyName("talnevoVersion")]
        string TalnevoVersion, 
        [property: JsonPropertyName("downloadUrl")]
        string DownloadUrl);
}
