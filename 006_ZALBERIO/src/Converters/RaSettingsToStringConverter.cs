/*
 * Formats RA settings or an RA detail as a code followed by a place in parentheses; any other
 * value gives no value, and write-back is not supported.
 */
using System;
using System.Globalization;
using Avalonia;
using Avalonia.Data;
using Avalonia.Data.Converters;
using static ZALBERIO.Abstractions.Models.Security.RaOptions;
using ZALBERIO.Abstractions.Models.UserSettings;

namespace ZALBERIO.Converters;

public class RaSettingsToStringConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is RaSettings raSettings)
        {
            // e.g. code A1 at location X shows as "A1 (X)"; for RaSettings the code comes from its
            // Ra member.
            return $"{raSettings.Ra.Code} ({raSettings.Location})";
        }
        if (value is RaDetail raDetail)
        {
            return $"{raDetail.Code} ({raDetail.City})";
        }

        return AvaloniaProperty.UnsetValue;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return AvaloniaProperty.UnsetValue;
    }
}
