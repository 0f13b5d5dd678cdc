using System.Diagnostics.CodeAnalysis;
using ZALBERIO.Guard;

namespace ZALBERIO.Abstractions.Models.Plugins
{
    /// <summary>
    /// A RA plugin which implements some of functionality of the RA process
    /// </summary>
    public abstract class RaPlugin : ILocalizable
    {
        /// <summary>
        /// Type type of this plugin
        /// </summary>
        public abstract PluginType PluginType { get; }

        /// <summary>
        /// This plugins unique identifier
        /// </summary>
        public abstract string Id { get; }

        /// <summary>
        /// The module resources for this plugin.
        /// </summary>
        public abstract string ResxAssemblyName { get; }

        /// <inheritdoc/>
        public abstract string ResxDictionaryName { get; }

        /// <inheritdoc/>
        public abstract string UiActionResxKey { get; }

        /// <inheritdoc/>
        public abstract string UiDescriptionResxKey { get; }

        /// <inheritdoc/>
        [MemberNotNullWhen(returnValue: true, members: [nameof(UiActionResxKey), nameof(UiDescriptionResxKey)])]
        public virtual bool HasUiTexts => !string.IsNullOrWhiteSpace(UiActionResxKey) && !string.IsNullOrWhiteSpace(UiDescriptionResxKey);

        /// <summary>
        /// True only when both resource names are non-blank; the attribute tells the compiler both
        /// are non-null then.
        /// </summary>
        [MemberNotNullWhen(returnValue: true, members: [nameof(ResxAssemblyName), nameof(ResxDictionaryName)])]
        public virtual bool HasCustomResx => !string.IsNullOrWhiteSpace(ResxAssemblyName) && !string.IsNullOrWhiteSpace(ResxDictionaryName);
    }

    /// <summary>
    /// Carries the plugin name so a failure can be traced to the plugin that raised it.
    /// </summary>
    public class RaPluginException : Exception
    {
        /// <summary>
        /// No message given, so Exception supplies its default one.
        /// </summary>
        public RaPluginException(string pluginName)
        {
            PluginName = pluginName;
        }

        public RaPluginException(string pluginName, string message) : base(message)
        {
            PluginName = pluginName;
        }

        public RaPluginException(string pluginName, string message, Exception innerException) : base(message, innerException)
        {
            PluginName = pluginName;
        }

        /// <summary>
        /// Always set, because every constructor requires it.
        /// </summary>
        public string PluginName { get; }
    }
}
