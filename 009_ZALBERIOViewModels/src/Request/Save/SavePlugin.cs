/*
 * Defines a plugin entry that provides an id and resource keys for display. Its action cannot run,
 * because executing it always throws NotSupportedException.
 */
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Models.Request;

namespace ZALBERIO.ViewModels.Request.Save;

internal class SavePlugin : RaOutPlugin
{
    public override string Id => "plugínek";
    public override string UiActionResxKey => "Uložit certifikát třeba do pr...";

    public override string ResxAssemblyName { get; }
    public override string ResxDictionaryName { get; }
    public override string UiDescriptionResxKey { get; }

    /// <summary>
    /// Only shown in the designer; it is never run.
    /// </summary>
    public override Task<RaOutResult> ExecuteAsync(RequestModel mainContext) => throw new NotSupportedException();
}
