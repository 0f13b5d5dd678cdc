/*
 * Links an enum value to a bool by comparing its name with the parameter string, and on write-back
 * turns true into the enum member that the parameter names.
 */
using System;
using System.Globalization;
using Avalonia;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace ZALBERIO.Converters;

public class EnumToBoolConverter: IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Only a string parameter can match; a null value gives null.
        return value?.ToString()?.Equals(parameter);
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        parameter ??= "";
        // when passed false or null, do nothing
        if (value is not bool isbool || !isbool)
            return AvaloniaProperty.UnsetValue;
        return Enum.Parse(targetType, parameter.ToString()!);
    }
}
