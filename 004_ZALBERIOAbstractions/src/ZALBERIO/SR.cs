/*
 * Static access point for localized text: looks keys up through a settable localizer and returns
 * the key itself when no localizer is set or the lookup yields null.
 */
using ValleTra.Abstractions.Localization;

namespace ZALBERIO;

public static class SR
{
	public static IStringLocalizer? StringLocalizer { get; set; }

	public static string Format(string key, params object[] args)
	{
		return StringLocalizer?[key, args] ?? key;
	}

	public static string Get(string key)
	{
		return StringLocalizer?[key] ?? key;
	}

	/// <summary>
	/// Each property uses its own name as the lookup key, so renaming a property changes the key it
	/// reads.
	/// </summary>
	public static string ThrowIfInvalidCaRequestId_RequestWithIdHasNoCaRequestId => Get(nameof(ThrowIfInvalidCaRequestId_RequestWithIdHasNoCaRequestId));
	public static string ThrowIfInvalidCaRequestId_RequestWithIdHasCaRequestIdWhichIsInvalid => Get(nameof(ThrowIfInvalidCaRequestId_RequestWithIdHasCaRequestIdWhichIsInvalid));
	public static string WebLinkHelper_OpenWebLink_UnknownError => Get(nameof(WebLinkHelper_OpenWebLink_UnknownError));
}
