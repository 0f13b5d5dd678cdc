/*
 * Builds a resource key from a profile value as Profile_Request_ followed by the enum member name;
 * any other value, including null, gives no value, and write-back is not supported.
 */
using System;
using System.Globalization;
using Avalonia;
using Avalonia.Data;
using Avalonia.Data.Converters;
using ZALBERIO.Abstractions.Models.Request;

namespace ZALBERIO.Converters;

public class RequestProfileToStringKeyConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not Profile profile)
            return AvaloniaProperty.UnsetValue;
        
        return $"Profile_Request_{profile}";
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return AvaloniaProperty.UnsetValue;
    }
}
