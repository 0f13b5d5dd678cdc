/*
 * Exception reporting a plugin whose computed assembly hash differs from the expected one, with
 * both hashes in its message.
 */
namespace ZALBERIO.Core.Services.Plugins;

public class PluginAssemblyHashMismatchException : Exception
{
    public PluginAssemblyHashMismatchException(string pluginName, string actualHash, string expectedHash)
        : base($"Assembly hash {actualHash} of plugin {pluginName} does not match the expected hash {expectedHash}.")
    {
        PluginName = pluginName;
    }

    /// <summary>
    /// Only the plugin name is kept as a property; the two hashes exist only in the message text.
    /// </summary>
    public string PluginName { get; }
}
