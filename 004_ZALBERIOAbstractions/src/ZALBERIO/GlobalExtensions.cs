/*
 * Extension helpers used across the code: choosing a localized string by the current language, hex
 * checksums, file reads, grouping strings, classifying CertificateBillingType values by enum order
 * and member, and a localized day-count word. Resolve depends on GetCurrentLanguage, and Days
 * reads its text through SR, so Days returns the raw keys until SR.StringLocalizer is set.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Request;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Guard;

namespace ZALBERIO;

public static partial class GlobalExtensions
{
	/// <summary>
	/// Takes the value for the current language and, if that is null, falls back to English, then
	/// Czech, then Slovak, and finally to an empty string. For example, with Sk current, a null
	/// SkValue and an EnValue of "x", the result is "x".
	/// </summary>
	public static string Resolve(this IStringLocalizer loc, LocalizedString toResolve)
	{
		var lang = loc.GetCurrentLanguage();
		var val = lang switch
		{
			Language.Cs => toResolve.CsValue,
			Language.En => toResolve.EnValue,
			Language.Sk => toResolve.SkValue,
			_ => toResolve.EnValue ?? toResolve.CsValue ?? toResolve.SkValue ?? "",
		};

		return val ?? toResolve.EnValue ?? toResolve.CsValue ??  toResolve.SkValue ?? "";
	}

	/// <summary>
	/// Maps the localizer's culture to a Language by its two-letter code. An unknown code falls
	/// back to the current UI culture, and then to English.
	/// </summary>
	public static Language GetCurrentLanguage(this IStringLocalizer loc) => loc.CurrentCulture.TwoLetterISOLanguageName switch
	{
		"cs" => Language.Cs,
		"en" => Language.En,
		"sk" => Language.Sk,
		_ => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
		{
			"cs" => Language.Cs,
			"en" => Language.En,
			"sk" => Language.Sk,
			_ => Language.En
		}
	};

	/// <summary>
	/// Hex-encodes the bytes in lowercase without separators, so {0xAB, 0x01} gives "ab01".
	/// </summary>
	public static string ToChecksumString(this byte[] bytes) => BitConverter.ToString(bytes).Replace("-", "").ToLower();
	public static byte[] ReadAllBytes(this FileInfo f) => File.ReadAllBytes(f.FullName);

	public static Task<byte[]> ReadAllBytesAsync(this FileInfo f) => File.ReadAllBytesAsync(f.FullName);

	/// <summary>
	/// Picks a group size from the length and passes it, with a space, to the two-argument SpaceOut
	/// overload. It uses 3 if the length divides by 3, else 4, else 5, else 2. A length of 12 uses
	/// 3, 8 uses 4 and 7 uses 2; an empty string uses 3.
	/// </summary>
	public static string SpaceOut(this string str)
	{
		if (str.Length % 3 == 0) 
			return str. SpaceOut(3, " ");
		if (str.Length % 4 == 0)
			return str.SpaceOut(4, " ");
		if (str.Length % 5 == 0)
			return str.SpaceOut(5, " ");
		return str.SpaceOut(2, " ");
	}


	/// <summary>
	/// Returns default when there are fewer than three elements. Count() and Skip each enumerate
	/// the source, so it is read twice.
	/// </summary>
	public static TSource? ThirdOrDefault<TSource>(this IEnumerable<TSource?> source)
	{
		ArgumentNullException.ThrowIfNull(source);

		if (source.Count() < 3)
		{
			return default; // Vrací default (null, 0, atd.)
		}

		return source.Skip(2).Take(1).FirstOrDefault();
	}

	/// <summary>
	/// Also returns defaultValue when a third element exists but is null.
	/// </summary>
	public static TSource? ThirdOrDefault<TSource>(this IEnumerable<TSource?> source, TSource? defaultValue)
	{
		var val = ThirdOrDefault(source);
		return val ?? defaultValue;
	}

	[DebuggerHidden]
	public static string ToBillingTypeString(this CertificateBillingType billingType)
	{
		ThrowHelper.ThrowIfBillingTypeNotSet(billingType);
		// Double underscores must be replaced before single ones, e.g. Q_ES__PSD2_CZ gives
		// "Q-ES:PSD2-CZ" and S_SSL_DV gives "S-SSL-DV".
		return billingType.ToString().Replace("__", ":").Replace("_", "-");
	}

	[DebuggerHidden]
	public static string ToBillingTypeString([NotNull] this CertificateBillingType? billingType)
	{
		ThrowHelper.ThrowIfBillingTypeNotSet(billingType);
		return ToBillingTypeString(billingType.Value);
	}

	/// <summary>
	/// These checks depend on enum declaration order: members at or after S_AN are Kc and members
	/// before it are Qc, so reordering the enum changes the result.
	/// </summary>
	public static bool IsKc(this CertificateBillingType billingType) => billingType >= CertificateBillingType.S_AN;
	public static bool IsQc(this CertificateBillingType billingType) => billingType < CertificateBillingType.S_AN;
	/// <summary>
	/// For a null value, both nullable IsKc and IsQc return false, because a lifted comparison with
	/// null is false.
	/// </summary>
	public static bool IsKc(this CertificateBillingType? billingType) => billingType >= CertificateBillingType.S_AN;
	public static bool IsQc(this CertificateBillingType? billingType) => billingType < CertificateBillingType.S_AN;
	public static bool IsQcTwins(this CertificateBillingType? billingType) => billingType is CertificateBillingType.Q_TW_CZ or CertificateBillingType.Q_TW_SK;
	public static bool IsKcTwins(this CertificateBillingType? billingType) => billingType is CertificateBillingType.S_TW;

	public static bool IsQcOrTwinsQc(this CertificateBillingType type) => IsQc(type) || IsQcTwins(type);
	public static bool IsMandate(this CertificateBillingType type) => type is CertificateBillingType.Q_MA_SK or CertificateBillingType.Q_MA__RS_SK;
	public static bool IsWebCertificate(this CertificateBillingType type) => type is CertificateBillingType.Q_WEBL_CZ or CertificateBillingType.Q_WEBL__PSD2_CZ or CertificateBillingType.S_SSL_DV or CertificateBillingType.S_SSL_SV;

	/// <summary>
	/// This also depends on declaration order: every member declared up to and including
	/// Q_ES__RS_CZ counts as a seal.
	/// </summary>
	public static bool IsQcSeal(this CertificateBillingType type) => type is <= CertificateBillingType.Q_ES__RS_CZ;
	/// <summary>
	/// The range check also depends on declaration order from Q_PE_CZ to Q_PE__RS_SK; the two twin types
	/// are added explicitly.
	/// </summary>
	public static bool IsQcSign(this CertificateBillingType type) => type is >= CertificateBillingType.Q_PE_CZ and <= CertificateBillingType.Q_PE__RS_SK or CertificateBillingType.Q_TW_CZ or CertificateBillingType.Q_TW_SK;

	public static bool IsEid(this CertificateBillingType? type) => type is CertificateBillingType.S_EID;
	/// <summary>
	/// Lifts the value to the nullable overload so both overloads share one check.
	/// </summary>
	public static bool IsEid(this CertificateBillingType type) => IsEid((CertificateBillingType?)type);


	/// <summary>
	/// Chooses a localized word form from the absolute count of whole days. For example, -3 days
	/// gives 3 and the key Days_LessThan5, while 7 days gives Days_GreaterOrEqual5. Partial days
	/// are dropped, so 23 hours counts as 0.
	/// </summary>
	public static string Days(this TimeSpan days)
	{
		var d = Math.Abs(days.Days);

		return d switch
		{
			0 => SR.Get("Days_0"),
			1 => SR.Get("Days_1"),
			< 5 => SR.Get("Days_LessThan5"),
			_ => SR.Get("Days_GreaterOrEqual5")
		};
	}
}
