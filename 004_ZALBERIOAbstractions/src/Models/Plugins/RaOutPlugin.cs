/*
 * Base for outgoing-request plugins: a subclass implements ExecuteAsync on the shared request
 * model and may override the wait-dialog settings, while PluginType stays fixed to RaOut.
 */
using System.Diagnostics.CodeAnalysis;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Request;

namespace ZALBERIO.Abstractions.Models.Plugins;

public abstract class RaOutPlugin : RaPlugin
{
    /// <summary>
    /// Should be implemented by derived class. This plugin's action
    /// </summary>
    /// <param name="mainContext">Primary context data for the RA process</param>
    public abstract Task<RaOutResult> ExecuteAsync(RequestModel mainContext);

    public virtual string? WaitDialogResxAssemblyName { get; }
    public virtual string? WaitDialogResxDictionaryName { get; }

    /// <summary>
    /// The title key defaults to "PleaseWait" and the message key to an empty string.
    /// </summary>
    public virtual string WaitDialogTitleResxKey { get; } = "PleaseWait";
    public virtual string WaitDialogMessageResxKey { get; } = "";
    /// <summary>
    /// Defaults to true; a derived class can change it through the protected setter.
    /// </summary>
    public virtual bool RequiresWaitDialog { get; protected set; } = true;

    public sealed override PluginType PluginType => PluginType.RaOut;

    /// <summary>
    /// True only when both the assembly name and dictionary name are non-blank, so an assembly name
    /// with a null dictionary gives false.
    /// </summary>
    [MemberNotNullWhen(returnValue: true, members: [nameof(WaitDialogTitleResxKey), nameof(WaitDialogMessageResxKey)])]
    public virtual bool HasCustomWaitDialogResxAssembly => !string.IsNullOrWhiteSpace(WaitDialogResxAssemblyName) && !string.IsNullOrWhiteSpace(WaitDialogResxDictionaryName);
}
