// Stand-in for ValleTra.AvaloniaUI.Converters.FuncConverters: ready-made value converters for views.
using System.Globalization;
using Avalonia.Data.Converters;

namespace ValleTra.AvaloniaUI.Converters;

public static class FuncConverters
{
    /// <summary>
    /// True when the value's text equals the converter parameter's text, ignoring case
    /// (e.g. a WindowState against "Maximized").
    /// </summary>
    public static readonly IValueConverter IsStringEqualIgnoreCase = new StringEqualIgnoreCaseConverter();

    private sealed class StringEqualIgnoreCaseConverter : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
            string.Equals(value?.ToString(), parameter?.ToString(), StringComparison.OrdinalIgnoreCase);

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
