using System.Text.Json.Serialization;

namespace ZALBERIO.Abstractions.Models.Request;

/// <summary>
/// Serialized by name, so renaming a member changes the JSON text.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum CertSend 
{
    No,
    Yes,
    Zip
}
