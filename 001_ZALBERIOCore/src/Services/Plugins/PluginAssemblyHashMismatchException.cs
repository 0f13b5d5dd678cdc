namespace ZALBERIO.Core.Services.Plugins;

public class PluginAssemblyHashMismatchException : Exception
{
    public string PluginName { get; }
}
