/*
 * Maps a bound bool onto a font weight for one-way bindings: true gives Bold, and false or any
 * non-bool value, including null, gives Normal.
 */
using System;
using System.Globalization;
using Avalonia;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Media;

namespace ZALBERIO.Converters;

public class BoolToFontWeightConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is bool isBold)
                return isBold ? FontWeight.Bold : FontWeight.Normal;
            return FontWeight.Normal;
        }

        /// <summary>
        /// Writing back is not supported; UnsetValue leaves the source untouched.
        /// </summary>
        public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            return AvaloniaProperty.UnsetValue;
        }
    }
