/*
 * Counts the items of a bound collection and turns the count into either a formatted string or a
 * bool, depending on the binding parameter. GetCount works out the count, and Convert then picks
 * the output form from the target type and the parameter.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Avalonia;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace ZALBERIO.Converters;

public class CollectionCountConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        int count = GetCount(value);
        // -1 marks a value that is not a collection, such as null, so the binding gets no value.
        if (count == -1)
        {
            return AvaloniaProperty.UnsetValue;
        }
        
        string paramStr = (parameter as string ?? "").Trim();
        // Formatting applies only when the target is a string; e.g. parameter "{0} items" with 3
        // items gives "3 items".
        if (targetType == typeof(string) && paramStr.Contains("{0}"))
        {
            return string.Format(paramStr, count);
        }
        if (paramStr.Contains(' '))
        {
            string[] parameters = paramStr.Split(' ', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
            // Anything but exactly an operator and a number, e.g. "between 1 5", falls back to a
            // non-empty test.
            if (parameters.Length != 2)
            {
                return count != 0;
            }
            string op = parameters[0];
            int that = int.Parse(parameters[1].Trim());
            // e.g. "> 2" with 3 items yields true; an unknown operator leaves the switch and falls
            // through to count != 0.
            switch (op)
            {
                case ">": return count > that;
                case "<": return count < that;
                case ">=": return count >= that;
                case "<=": return count <= that;
                case "==": return count == that;
                case "!=": return count != that;
            }
        }

        return count != 0;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return AvaloniaProperty.UnsetValue;
    }

    private int GetCount(object? collection)
    {
        if (collection is ICollection iCollection)
        {
            return iCollection.Count;
        }
        if (collection is Array collectionArray)
        {
            return collectionArray.Length;
        }
        // Plain sequences are enumerated in full to count them.
        if (collection is IEnumerable iEnumerable)
        {
            return iEnumerable.Cast<object?>().Count();
        }

        return -1;
    }
}
