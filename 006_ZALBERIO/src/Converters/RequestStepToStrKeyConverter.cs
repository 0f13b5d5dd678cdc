/*
 * Maps a request step to the resource key of the process stage it belongs to, grouping many steps
 * into six stage keys plus a separate key for a newly created request.
 */
using System;
using System.Globalization;
using Avalonia;
using Avalonia.Data;
using Avalonia.Data.Converters;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Resx;

namespace ZALBERIO.Converters;

public class RequestStepToStrKeyConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not RequestStep step)
            return AvaloniaProperty.UnsetValue;
        
        // The range patterns compare the enum's underlying numbers, so a step placed between two
        // bounds joins that stage; reordering enum values changes the grouping, and steps outside
        // every pattern give no value.
        return step switch
        {
            RequestStep.Created => "RequestStepToStrKeyConverter_Convert_Created",
            RequestStep.Step1cNotVerifiedFillMissing or RequestStep.Step1VerifiedRequester => "RequestProcessTree_Step_1Check",
            >= RequestStep.Step2ShownReader and <= RequestStep.Step208IdleReader => "RequestProcessTree_Step_2FillData",
            RequestStep.Step300Recapitulation => "RequestProcessTree_Step_3Recapitulation",
            >= RequestStep.Step400ReadyForProcess and <= RequestStep.Step603CompletedError => "RequestProcessTree_Step_4ProcessCa",
            RequestStep.Step700ReadyForSave or RequestStep.Step701SaveCertToSystem => "RequestProcessTree_Step_5SaveCert",
            >= RequestStep.Step800Finish and <= RequestStep.Step900Done => "RequestProcessTree_Step_6Finish",
            _ => AvaloniaProperty.UnsetValue
        };
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return AvaloniaProperty.UnsetValue;
    }
}
