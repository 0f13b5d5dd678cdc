/*
 * Plugin kinds (RaIn, RaOut), RaOut results, and the two RaIn plugin modes.
 */
namespace ZALBERIO.Abstractions.Models.Plugins
{
    public enum PluginType
    {
        RaIn,
        RaOut,
    }

    public enum RaOutResult
    {
        Ok,
        Cancel,
        Retry
    }

    public enum RaInPluginType
    {
        CreateRequest,
        LoadRequest
    }
}
