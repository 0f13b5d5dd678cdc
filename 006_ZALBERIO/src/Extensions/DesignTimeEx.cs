using AVVI94.Breakpoints.Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Svg.Skia;
using ValleTra.AvaloniaUI.Localization.Internal;
using ValleTra.Routing;
using ZALBERIO.Abstractions.Services;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.ViewModels;
using System.Diagnostics;
using System.Globalization;


namespace ZALBERIO.Extensions;

public static class DesignTimeEx
{
    public static BreakpointList Breakpoints = new()
    {
        ("S", 900),
        ("M", 1600),
    };

    /// <summary>
    /// Ensures the initialization of necessary components for design time purposes. 
    /// Should be called first thing after the constructor.
    /// </summary>
    [Conditional("DEBUG")]
    public static void SetupDesignTime()
    {
        // Calls vanish in release builds. In a DEBUG build run outside the designer this throws,
        // so only design-time code paths may call it.
        if (Design.IsDesignMode)
        {
            DesignTimeHelper.InitDesignTime();

            // Keeps the SVG assemblies loaded, so that svg images can be rendered in design mode.
            GC.KeepAlive(typeof(SvgImageExtension).Assembly);
            GC.KeepAlive(typeof(Avalonia.Svg.Skia.Svg).Assembly);
        }
        else
        {
            // Last restrition of the DEBUG attribute
            throw new InvalidOperationException("This method should be called only in DEBUG mode.");
        }
    }
}


internal static class DesignTimeHelper
{
    /// <summary>
    /// Points both global string resolvers at one localizer fixed to cs-CZ, so previews render the
    /// same culture on every machine.
    /// </summary>
    public static void InitDesignTime()
    {
        // Initialization of strigns. Ideally this should be wrapped up in one factory method in IStringLocalizerFactory,
        // but it is here just because it is needed so rarely that it is easier copypaste it here.
        var dictionaryName = typeof(ZALBERIO.Resx.Strings).FullName!;
        var assembly = typeof(ZALBERIO.Resx.Strings).Assembly;

        var stringLocalizer = new StringLocalizer(dictionaryName, assembly)
        {
            CurrentCulture = new CultureInfo("cs-CZ"),
        };

        StringLocalizationResolver.Instance = new StringLocalizationResolver(stringLocalizer);
        SR.StringLocalizer = stringLocalizer;
    }
}
