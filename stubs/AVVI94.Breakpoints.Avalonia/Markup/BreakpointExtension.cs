// Stand-in for AVVI94.Breakpoints.Avalonia.Markup.BreakpointExtension: a value per breakpoint name,
// following the target's current breakpoint ({Breakpoint L=3, M=3, S=3, XS=2}).
using System.ComponentModel;
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Markup.Xaml;
using BreakpointsEx = AVVI94.Breakpoints.Avalonia.Controls.Breakpoints;

namespace AVVI94.Breakpoints.Avalonia.Markup;

public class BreakpointExtension
{
    public object? XS { get; set; }
    public object? S { get; set; }
    public object? M { get; set; }
    public object? L { get; set; }
    public object? XL { get; set; }

    /// <summary>
    /// Used when the current breakpoint has no value given.
    /// </summary>
    public object? Default { get; set; }

    public object? ProvideValue(IServiceProvider serviceProvider)
    {
        var target = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
        var targetType = (target?.TargetProperty as AvaloniaProperty)?.PropertyType ?? typeof(object);
        if (target?.TargetObject is not Control control)
        {
            return Convert(Pick(null), targetType);
        }

        return control.GetObservable(BreakpointsEx.CurrentBreakpointProperty, name => Convert(Pick(name), targetType))
            .ToBinding();
    }

    private object? Pick(string? name) => name switch
    {
        "XS" => XS ?? Default,
        "S" => S ?? Default,
        "M" => M ?? Default,
        "L" => L ?? Default,
        "XL" => XL ?? Default,
        _ => Default ?? L ?? M ?? S ?? XS,
    };

    private static object? Convert(object? value, Type targetType)
    {
        if (value is null || targetType.IsInstanceOfType(value))
        {
            return value ?? AvaloniaProperty.UnsetValue;
        }

        if (value is string s)
        {
            var converter = TypeDescriptor.GetConverter(targetType);
            if (converter.CanConvertFrom(typeof(string)))
            {
                return converter.ConvertFromInvariantString(s);
            }
        }

        return System.Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
    }
}
