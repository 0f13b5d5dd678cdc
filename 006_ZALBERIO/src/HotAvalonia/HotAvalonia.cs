using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using Avalonia;

namespace HotAvalonia;

/// <summary>
/// A marker attribute that informs the hot reload mechanism about methods
/// that should be called after a hot reload is applied. It can be used to
/// trigger UI updates or other actions that need to be performed after
/// XAML files have been updated.
/// <br/>
/// The method marked with this attribute should be static and can take either
/// no parameters or accept <see cref="Type?"/>[] as a parameter, which will
/// be passed as an array of updated types.
/// </summary>
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
[AttributeUsage(AttributeTargets.Method)]
[System.Diagnostics.Conditional("ENABLE_XAML_HOT_RELOAD")]
internal sealed class AvaloniaHotReloadAttribute : Attribute
{
}

/// <summary>
/// Every method here is empty and marked Conditional("DEBUG"). Without DEBUG, the compiler removes
/// the calls together with the evaluation of their arguments.
/// </summary>
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class AvaloniaHotReloadExtensions
{
    /// <summary>
    /// With DEBUG defined the call still runs but has no effect.
    /// </summary>
    [Conditional("DEBUG")]
    [DebuggerStepThrough]
    public static void EnableHotReload(this global::Avalonia.Application app, string? appFilePath = null)
    {
    }

    [Conditional("DEBUG")]
    [DebuggerStepThrough]
    public static void EnableHotReload(this global::Avalonia.Application app, Func<Assembly, string?> projectPathResolver)
    {
    }

    [Conditional("DEBUG")]
    [DebuggerStepThrough]
    public static void DisableHotReload(this global::Avalonia.Application app)
    {
    }
}
