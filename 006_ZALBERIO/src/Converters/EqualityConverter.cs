/*
 * Reports whether the bound value equals the parameter using object.Equals, so two nulls or equal
 * boxed values match, and on write-back returns the parameter when the bool is true, leaving the
 * source unchanged otherwise.
 */
using System;
using System.Globalization;
using Avalonia;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace ZALBERIO.Converters;

public class EqualityConverter: IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return Equals(value, parameter);
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is bool b && b)
        {
            return parameter;
        }

        return AvaloniaProperty.UnsetValue;
    }
}
