/*
 * Debug display switches that can be set only when JSON is read, not from code.
 */
using System.Text.Json.Serialization;

namespace ZALBERIO.Abstractions.Models.Configuration;

public class DebugOptions
{
    /// <summary>
    /// JsonInclude lets System.Text.Json set these private setters when deserializing, while other
    /// code can only read them.
    /// </summary>
    [JsonInclude] public bool ShowAppTitle { get; private set; }
    [JsonInclude] public bool ShowLoginSessionInfo { get; private set; }
    [JsonInclude] public bool ShowCurrentBreakpointInfo { get; private set; }
}
