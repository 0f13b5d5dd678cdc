using ZALBERIO.Abstractions;

namespace ZALBERIO.Abstractions.Models.Plugins
{
    /// <summary>
    /// A plugin that handles incoming requests
    /// </summary>
    public abstract class RaInPlugin : RaPlugin
    {
        /// <summary>
        /// Should be implemented by derived class. This plugin's action
        /// </summary>
        public abstract Task<RaInData> ExecuteAsync();

        /// <summary>
        /// Sealed, so every incoming-request plugin reports RaIn.
        /// </summary>
        public sealed override PluginType PluginType => PluginType.RaIn;

        public virtual string GroupId => "";

        /// <summary>
        /// Plugins that don't override this all share int.MaxValue.
        /// </summary>
        public virtual int Priority => int.MaxValue;

        public abstract RaInPluginType Section { get; }
    }
}
