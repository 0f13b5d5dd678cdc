/*
 * Parse reads the whole stream as one JSON document, and Visit walks it depth-first. At each
 * object property and array item it extends the key path, and it writes only leaf values into the
 * one dictionary passed through the recursion. Empty objects and arrays therefore add no entry.
 */
using System.Text.Json;

namespace ZALBERIO.Core.Configuration;

/// <summary>
/// Flattens a JSON document into configuration keys: nested names are joined with ':' and array
/// items take their index as the name, e.g. "CodesRa:0:Code".
/// </summary>
internal static class JsonConfigurationFileParser
{
    public static IDictionary<string, string?> Parse(Stream input)
    {
        // Keys compare case-insensitively, so "A:b" and "a:B" land in one entry and the later
        // value overwrites the earlier one.
        var data = new Dictionary<string, string?>(StringComparer.OrdinalIgnoreCase);
        using var doc = JsonDocument.Parse(input);
        Visit(doc.RootElement, null, data);
        return data;
    }

    private static void Visit(JsonElement element, string? path, Dictionary<string, string?> data)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                foreach (var property in element.EnumerateObject())
                {
                    Visit(property.Value, path is null ? property.Name : $"{path}:{property.Name}", data);
                }
                break;
            case JsonValueKind.Array:
                var index = 0;
                foreach (var item in element.EnumerateArray())
                {
                    Visit(item, path is null ? $"{index}" : $"{path}:{index}", data);
                    index++;
                }
                break;
            case JsonValueKind.Null:
                data[path ?? ""] = null;
                break;
            default:
                // Strings are stored unquoted, while numbers and booleans keep their JSON text;
                // for example, 1.50 stays "1.50" and true stays "true".
                data[path ?? ""] = element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
                break;
        }
    }
}
