// Stand-in for AVVI94.Breakpoints.Avalonia.Controls.Breakpoints: attached properties that name the current
// width breakpoint of a provider control (the main window) and hand it down to its descendants.
using Avalonia;
using Avalonia.Controls;
using AVVI94.Breakpoints.Avalonia.Collections;

namespace AVVI94.Breakpoints.Avalonia.Controls;

public sealed class Breakpoints
{
    private Breakpoints()
    {
    }

    public static readonly AttachedProperty<BreakpointList?> ValuesProperty =
        AvaloniaProperty.RegisterAttached<Breakpoints, Control, BreakpointList?>("Values", inherits: true);

    public static readonly AttachedProperty<bool> IsBreakpointProviderProperty =
        AvaloniaProperty.RegisterAttached<Breakpoints, Control, bool>("IsBreakpointProvider");

    /// <summary>
    /// Marks a control that takes the breakpoint and values of another (bound from the window).
    /// </summary>
    public static readonly AttachedProperty<bool> IsProxyProperty =
        AvaloniaProperty.RegisterAttached<Breakpoints, Control, bool>("IsProxy");

    public static readonly AttachedProperty<string?> CurrentBreakpointProperty =
        AvaloniaProperty.RegisterAttached<Breakpoints, Control, string?>("CurrentBreakpoint", inherits: true);

    static Breakpoints()
    {
        IsBreakpointProviderProperty.Changed.AddClassHandler<Control>((c, e) => Update(c));
        ValuesProperty.Changed.AddClassHandler<Control>((c, e) =>
        {
            if (GetIsBreakpointProvider(c))
            {
                Update(c);
            }
        });
        Visual.BoundsProperty.Changed.AddClassHandler<Control>((c, e) =>
        {
            if (GetIsBreakpointProvider(c))
            {
                Update(c);
            }
        });
    }

    private static void Update(Control control)
    {
        if (!GetIsBreakpointProvider(control))
        {
            return;
        }

        var values = GetValues(control);
        var width = control.Bounds.Width;
        // Before the first layout the window's requested width stands in for its bounds.
        if (width <= 0 && !double.IsNaN(control.Width))
        {
            width = control.Width;
        }

        control.SetValue(CurrentBreakpointProperty, values?.Resolve(width));
    }

    public static BreakpointList? GetValues(Control element) => element.GetValue(ValuesProperty);

    public static void SetValues(Control element, BreakpointList? value) => element.SetValue(ValuesProperty, value);

    public static bool GetIsBreakpointProvider(Control element) => element.GetValue(IsBreakpointProviderProperty);

    public static void SetIsBreakpointProvider(Control element, bool value) => element.SetValue(IsBreakpointProviderProperty, value);

    public static bool GetIsProxy(Control element) => element.GetValue(IsProxyProperty);

    public static void SetIsProxy(Control element, bool value) => element.SetValue(IsProxyProperty, value);

    public static string? GetCurrentBreakpoint(Control element) => element.GetValue(CurrentBreakpointProperty);

    public static void SetCurrentBreakpoint(Control element, string? value) => element.SetValue(CurrentBreakpointProperty, value);
}

public static class BreakpointExtensions
{
    /// <summary>
    /// The breakpoint name that reaches this control from its provider or proxy.
    /// </summary>
    public static string? GetCurrentBreakpoint(this Control control) => Breakpoints.GetCurrentBreakpoint(control);
}
