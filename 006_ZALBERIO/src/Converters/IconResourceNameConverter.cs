/*
 * Looks up an application resource by the bound string key under the current theme variant, so an
 * icon name resolves to its theme-specific resource; non-strings and missing keys give null.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace ZALBERIO.Converters;

public class IconResourceNameConverter: IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is string resourceName)
        {
            Avalonia.Application.Current!.TryGetResource(resourceName, Avalonia.Application.Current.ActualThemeVariant, out var resource);
            return resource;
        }

        return null;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
