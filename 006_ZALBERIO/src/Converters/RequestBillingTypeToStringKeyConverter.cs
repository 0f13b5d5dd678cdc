/*
 * Builds a resource key for a billing type, requiring the binding parameter to be a bool renewal
 * flag; a missing or non-bool parameter gives no value.
 */
using System;
using System.Globalization;
using Avalonia;
using Avalonia.Data;
using Avalonia.Data.Converters;
using ZALBERIO.Abstractions.Models.Request;

namespace ZALBERIO.Converters;

public class RequestBillingTypeToStringKeyConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if(value is not CertificateBillingType type)
            return AvaloniaProperty.UnsetValue;

        if (parameter is not bool renewal)
            return AvaloniaProperty.UnsetValue;
        
        // e.g. renewal true gives CertificateBillingType_RenewalRequest_ plus the enum member
        // name.
        return $"CertificateBillingType_{(renewal ? "RenewalRequest" : "Request")}_{type}";
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return AvaloniaProperty.UnsetValue;
    }
}
