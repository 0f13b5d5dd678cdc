/*
 * Turns a bool into a grid row or column size, so a grid track collapses to zero when false and
 * otherwise takes one star or the size given as a string parameter.
 */
using System;
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace ZALBERIO.Converters;

public class BoolToGridLengthConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is bool isVisible)
        {
            var param = parameter as string;
            if (param == null)
            {
                return isVisible ? new GridLength(1, GridUnitType.Star) : new GridLength(0);
            }
            // The parameter uses grid length syntax, e.g. "Auto", "200" or "2*".
            return isVisible ? GridLength.Parse(param) : new GridLength(0);
        }
        return AvaloniaProperty.UnsetValue;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return AvaloniaProperty.UnsetValue;
    }
}
