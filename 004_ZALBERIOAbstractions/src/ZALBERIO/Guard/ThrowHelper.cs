/*
 * Guard helpers that check arguments or state and throw a matching exception, such as
 * ArgumentNullException, ArgumentException, InvalidOperationException or NotSupportedException;
 * some also return the checked value so they can be used inline. CallerArgumentExpression fills
 * each name parameter with the caller's argument text. NotNull tells nullable analysis that the
 * value is non-null once a call returns. BillingTypeNotSetException is the dedicated exception for
 * a missing billing type.
 */
using System.Collections;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using ZALBERIO.Abstractions.Models.Request;

namespace ZALBERIO.Guard;

static class ThrowHelper
{
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	[DebuggerHidden]
	[StackTraceHidden]
	public static void ThrowIfBillingTypeNotSet([NotNull] CertificateBillingType? billingType)
	{
		if (billingType == null)
			throw new BillingTypeNotSetException("Certificate billing type value is not set!");
	}

	/// <summary>
	/// The exception is raised with nameof(s), and ThrowIfNull receives "s" as its argument text
	/// too, so both report "s" rather than the caller's expression.
	/// </summary>
	public static void ThrowIfNullOrTooShort([NotNull] this string? s, int minLength)
	{
		ThrowIfNull(s);

		if (s.Length < minLength)
			throw new ArgumentException("String is too short", nameof(s));
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	[DebuggerStepThrough]
	[StackTraceHidden]
#pragma warning disable CA1062
	public static void ThrowIfNull<T>([NotNull] T value, [CallerArgumentExpression("value")] string name = "")
	{
		// For a non-nullable value type this comparison is always false, so only reference types
		// and a null Nullable<T> can throw.
		if (value == null)
		{
			throw new ArgumentNullException(name, "Object cannot be null.");
		}
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	[DebuggerStepThrough]
	[StackTraceHidden]
	public static void ThrowIfNullOrEmpty([NotNull] string? value, [CallerArgumentExpression("value")] string name = "")
	{
		ArgumentException.ThrowIfNullOrEmpty(value, name);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	[DebuggerStepThrough]
	[StackTraceHidden]
	public static void ThrowIfNullOrEmpty<T>([NotNull] ICollection? collection,
		[CallerArgumentExpression("collection")] string name = "")
	{
		// An empty collection raises ArgumentNullException with the same message as a null one,
		// not ArgumentException.
		if (collection == null || collection.Count <= 0)
		{
			throw new ArgumentNullException(name, "Collection cannot be null or empty.");
		}
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	[DebuggerStepThrough]
	[StackTraceHidden]
	public static void ThrowIfNullOrEmpty<T>([NotNull] IEnumerable<T> collection,
		[CallerArgumentExpression("collection")] string name = "")
	{
		// Any() begins an enumeration, so a lazy sequence is read here and again by whatever the
		// caller does next.
		if (collection == null || !collection.Any())
		{
			throw new ArgumentNullException(name, "Collection cannot be null or empty.");
		}
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	[DebuggerStepThrough]
	[StackTraceHidden]
	public static string NotEmpty(this string? s, [CallerArgumentExpression("s")] string name = "")
	{
		// Passing name on keeps the caller's argument text in the exception; the string is then
		// returned, so calls like var id = raw.NotEmpty() work inline.
		ThrowIfNullOrEmpty(s, name);
		return s;
	}


	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	[DebuggerStepThrough]
	[StackTraceHidden]
	public static void ThrowIfStringIsNullOrWhitespace([NotNull] string? value,
		[CallerArgumentExpression("value")] string name = "")
	{
		ArgumentException.ThrowIfNullOrWhiteSpace(value, name);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	[DebuggerStepThrough]
	[StackTraceHidden]
	public static void EnsureNotNull<T>([NotNull] this T value,
		[CallerArgumentExpression("value")] string name = "")
	{
		if (value == null)
		{
			throw new ArgumentNullException(name, "Value cannot be null.");
		}
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	[DebuggerStepThrough]
	[StackTraceHidden]
	[return: NotNull]
	public static T OrThrow<T>([NotNull] this T value,
		string? message = null,
		[CallerArgumentExpression("value")] string name = "")
	{
		// When given, message replaces the default text; otherwise the value is returned unchanged
		// so the call can be chained.
		if (value == null)
		{
			throw new ArgumentNullException(name, message ?? "Value cannot be null.");
		}

		return value;
	}


	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	[DebuggerStepThrough]
	[StackTraceHidden]
	[return: NotNull]
	public static T OrThrow<T>([NotNull] this T? value,
		string? message = null,
		[CallerArgumentExpression("value")] string name = "")
		where T : struct
	{
		// This struct overload unwraps the Nullable and returns T rather than T?.
		if (!value.HasValue)
		{
			throw new ArgumentNullException(name, message ?? "Value cannot be null.");
		}

		return value.Value;
	}
#pragma warning restore CA1062

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	[StackTraceHidden]
	public static void ThrowNotSupported(string message)
	{
		throw new NotSupportedException("Not supported: " + message);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	[DebuggerStepThrough]
	[StackTraceHidden]
	public static void ThrowIfFalse(bool condition, string message)
	{
		if (!condition)
		{
			throw new InvalidOperationException(message);
		}
	}

	/// <summary>
	/// Busy-waits until a debugger attaches and returns only then. Conditional removes every call
	/// to it from builds without DEBUG defined.
	/// </summary>
	[Conditional("DEBUG")]
	public static void WaitForDebbuger()
	{
		while (!Debugger.IsAttached) ;
	}
}

public class BillingTypeNotSetException : Exception
{
	public BillingTypeNotSetException()
	{
	}

	public BillingTypeNotSetException(string message) : base(message)
	{
	}

	public BillingTypeNotSetException(string message, Exception innerException) : base(message, innerException)
	{
	}
}
