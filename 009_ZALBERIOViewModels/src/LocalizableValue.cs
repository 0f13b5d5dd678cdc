/*
 * Builds arrays of LocalizableValue pairs for enums, strings, cultures and booleans, each holding
 * a value and a resource key formed from a prefix and the value's text. The country and language
 * helpers apply the fixed prefixes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

namespace ZALBERIO.ViewModels;

/// <summary>
/// Localizable value.
/// </summary>
public static class LocalizableValue
{
    public const string RESX_PREFIX_LANGUAGE = "Language_";
    public const string RESX_PREFIX_MPSV = "Mpsv_";
    public const string RESX_PREFIX_COUNTRY = "Country_";

    /// <summary>
    /// The key is the enum type name, an underscore and the value name, so Color.Red gives
    /// Color_Red. Distinct drops repeated values when members share an underlying number.
    /// </summary>
    public static LocalizableValue<TEnum>[] FromEnum<TEnum>() where TEnum : Enum =>
        Enum
            .GetValues(typeof(TEnum))
            .Cast<TEnum>()
            .Distinct()
            .Select(x => new LocalizableValue<TEnum>(x, $"{typeof(TEnum).Name}_{x}"))
            .ToArray();
    public static LocalizableValue<string>[] FromStrings(IEnumerable<string> values, string keyPrefix)
    {
        return values.Select(x => new LocalizableValue<string>(x, keyPrefix + x)).ToArray();
    }

    /// <summary>
    /// Values the CultureInfo constructor rejects are skipped, so the result may be shorter than
    /// the input. The key uses the raw input string, not the culture's name.
    /// </summary>
    public static LocalizableValue<CultureInfo>[] FromStringsToCultureInfo(IEnumerable<string> values, string keyPrefix)
    {
        List<LocalizableValue<CultureInfo>> ret = new List<LocalizableValue<CultureInfo>>(4);
        foreach(string v in values)
        {
            try
            {
                CultureInfo c = new CultureInfo(v);
                ret.Add(new LocalizableValue<CultureInfo>(c, keyPrefix + v));
            }
            catch
            {
            }
        }

        return ret.ToArray();
    }

    /// <summary>
    /// Always returns two entries, false first, with keys made of the prefix followed by false or
    /// true.
    /// </summary>
    public static LocalizableValue<bool>[] FromBool(string keyPrefix)
    {
        var values = new []
        {
            new LocalizableValue<bool>(false, keyPrefix + "false"),
            new LocalizableValue<bool>(true, keyPrefix + "true"),
        };
        return values;
    }

    /// <summary>
    /// Returns three entries in the order null, false, true, with keys made of the prefix followed
    /// by null, false or true.
    /// </summary>
    public static LocalizableValue<bool?>[] FromNullableBool(string keyPrefix)
    {
        var values = new []
        {
            new LocalizableValue<bool?>(null, keyPrefix + "null"),
            new LocalizableValue<bool?>(false, keyPrefix + "false"),
            new LocalizableValue<bool?>(true, keyPrefix + "true"),
        };
        return values;
    }

    public static LocalizableValue<string>[] GetLocalizedCountries(IEnumerable<string> countryValues) =>
        FromStrings(countryValues, RESX_PREFIX_COUNTRY);

    public static LocalizableValue<CultureInfo>[] GetLocalizedLanguages(IEnumerable<string> languageValues) =>
        FromStringsToCultureInfo(languageValues, RESX_PREFIX_LANGUAGE);
}
