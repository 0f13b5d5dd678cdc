namespace ZALBERIO.Abstractions.Models.Plugins;

/// <summary>
/// Holds raw request bytes plus extras; JsonInclude lets System.Text.Json fill AdditionalProperties
/// through its private setter.
/// </summary>
public class RaInData(byte[] requestData)
{
    public byte[] RequestData { get; } = requestData;

    public object? AdditionalData { get; set; }

    [System.Text.Json.Serialization.JsonInclude]
    public Dictionary<string, string> AdditionalProperties { get; private set; } = new();
}
