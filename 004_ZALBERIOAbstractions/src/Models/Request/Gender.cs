/*
 * Two-value gender code, serialized to JSON by name (M, F).
 */
using System.Text.Json.Serialization;

namespace ZALBERIO.Abstractions.Models.Request;

[JsonConverter(typeof(JsonStringEnumConverter))]
public enum Gender 
{
    M, F
}
