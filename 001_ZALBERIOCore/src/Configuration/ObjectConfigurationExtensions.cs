using System.Text.Json;

namespace ZALBERIO.Core.Configuration;

internal static class ObjectConfigurationExtensions
{
    /// <summary>
    /// General defaults use no naming policy, so keys keep C# property casing. The "CodesRa" and
    /// "Restrictions:..." prefix filters depend on this. Null properties produce no keys.
    /// </summary>
    public static readonly JsonSerializerOptions _jsonOptions = new(JsonSerializerDefaults.General)
    {
        DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull
    };

    /// <summary>
    /// Returns property and field values of a passed object as IDictionary.<br/>
    /// Names of values have format [propName]:[fieldName], e.g.:<br/>
    /// "ObjRoot:PropOne:FieldA": "...";<br/>
    /// "ObjRoot:PropOne:FieldB": "...";<br/>
    /// "ObjRoot:PropTwo:FieldA": "...";<br/>
    /// </summary>
    /// <typeparam name="T">Type of object</typeparam>
    /// <param name="opt">Object</param>
    /// <returns>IDictionary containg names and values</returns>
    public static IDictionary<string, string?> ToConfiguration<T>(this T opt) where T : class
    {
        using var stream = new MemoryStream();
        JsonSerializer.Serialize(stream, opt, _jsonOptions);
        // The stream is rewound so the parser reads the JSON from the start instead of from its
        // end.
        stream.Position = 0;
        return JsonConfigurationFileParser.Parse(stream);
    }
}
