using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace ZALBERIO.Guard;

/// <summary>
/// Every guard takes the caller's argument expression through CallerArgumentExpression, so the
/// exception names the argument as written at the call site.
/// </summary>
static class ThrowHelper
{
    /// <summary>
    /// Asserts that <paramref name="value"/> is not null.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNull<T>([NotNull] T value, [CallerArgumentExpression(nameof(value))] string name = "")
    {
        // For a non-nullable value type T this check is always false, so the method never throws
        // for such values.
        if (value is null)
        {
            throw new ArgumentNullException(name, "Object cannot be null.");
        }
    }
    
    /// <summary>
    /// Uses <see cref="ArgumentException.ThrowIfNullOrEmpty"/> to assert that <paramref name="value"/> is not null or empty.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNullOrEmpty([NotNull] string value, [CallerArgumentExpression(nameof(value))] string name = "")
    {
        ArgumentException.ThrowIfNullOrEmpty(value, name);
    }

    
    /// <summary>
    /// Asserts that <paramref name="collection"/> is not null or empty.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    // ReSharper disable once UnusedTypeParameter
    public static void ThrowIfNullOrEmpty<T>([NotNull] ICollection? collection, [CallerArgumentExpression(nameof(collection))] string name = "")
    {
        // An empty collection also raises ArgumentNullException rather than ArgumentException, so
        // one catch handles both cases.
        if (collection is null || collection.Count <= 0)
        {
            throw new ArgumentNullException(name, "Collection cannot be null or empty.");
        }
    }
    
    /// <summary>
    /// Asserts that <paramref name="collection"/> is not null or empty.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNullOrEmpty<T>([NotNull] IEnumerable<T>? collection, [CallerArgumentExpression(nameof(collection))] string name = "")
    {
        // Any() pulls at most one element, so a deferred query starts here and starts again when
        // the caller enumerates it.
        if (collection is null || !collection.Any())
        {
            throw new ArgumentNullException(name, "Collection cannot be null or empty.");
        }
    }
    
    /// <summary>
    /// Throws if the string is null or empty, otherwise returns it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static string NotEmpty(this string s, [CallerArgumentExpression(nameof(s))] string name = "")
    {
        // Passing name on keeps the caller's expression in the exception instead of "s".
        ThrowIfNullOrEmpty(s, name);
        return s;
    }
    
    /// <summary>
    /// Uses <see cref="ArgumentException.ThrowIfNullOrWhiteSpace"/> to assert that <paramref name="value"/> is not null or white space.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfStringIsNullOrWhitespace([NotNull] string value, [CallerArgumentExpression(nameof(value))] string name = "")
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(value, name);
    }
    
    /// <summary>
    /// Throw if null.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void EnsureNotNull<T>([NotNull] this T value, [CallerArgumentExpression(nameof(value))] string name = "")
    {
        if (value is null)
        {
            throw new ArgumentNullException(name, "Value cannot be null.");
        }
    }

    /// <summary>
    /// Throw if null
    /// </summary>
    /// <param name="value"></param>
    /// <param name="message"></param>
    /// <param name="name"></param>
    /// <typeparam name="T"></typeparam>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    [return: NotNull]
    public static T OrThrow<T>([NotNull] this T? value, string? message = null, [CallerArgumentExpression(nameof(value))] string name = "")
    {
        // Overload for reference types and unconstrained T; it returns the same instance.
        if (value is null)
        {
            throw new ArgumentNullException(name, message ?? "Value cannot be null.");
        }

        return value;
    }
    
    /// <summary>
    /// Throw if null.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    [return: NotNull]
    public static T OrThrow<T>([NotNull] this T? value, string? message = null, [CallerArgumentExpression(nameof(value))] string name = "") where T : struct
    {
        if (value is null)
        {
            throw new ArgumentNullException(name, message ?? "Value cannot be null.");
        }

        // The Nullable<T> overload returns the unwrapped value, so callers get T rather than T?.
        return value.Value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [StackTraceHidden]
    public static void ThrowNotSupported(string message)
    {
        // The message is prefixed, so "x" becomes "Not supported: x".
        throw new NotSupportedException($"Not supported: {message}");
    }

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	[DebuggerStepThrough]
	[StackTraceHidden]
	public static void ThrowIfFalse(bool condition, string message)
	{
		// This is for state checks, so it throws InvalidOperationException rather than an argument
		// exception.
		if (!condition)
		{
			throw new InvalidOperationException(message);
		}
	}
	
	/// <summary>
	/// In builds without DEBUG, calls to this method are removed along with their argument
	/// evaluation.
	/// </summary>
	[Conditional("DEBUG")]
	public static void WaitForDebbuger()
	{
		// Blocks the calling thread until a debugger attaches, with no timeout.
		while (!Debugger.IsAttached) { }
	}
}
