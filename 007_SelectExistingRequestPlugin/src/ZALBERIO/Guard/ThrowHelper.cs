/*
 * Guard helpers that throw standard exceptions for null, empty, whitespace, false or unsupported
 * values. Each checking helper takes the argument's source text through CallerArgumentExpression,
 * so the exception names the expression the caller wrote without it being passed by hand.
 * [NotNull] on the checked parameter tells nullable analysis that the value is non-null once the
 * call returns. The inlining, DebuggerStepThrough and StackTraceHidden attributes keep most
 * helpers out of the way when stepping and out of stack traces. NotEmpty and both OrThrow methods
 * return the checked value so they can be used inline.
 */
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace ZALBERIO.Guard;

internal static class ThrowHelper
{
    /// <summary>
    /// Throws an ArgumentNullException if the value is null.
    /// </summary>
    /// <exception cref="ArgumentNullException"></exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNull<T>([NotNull] T value,
        [CallerArgumentExpression("value")] string name = "")
    {
        if (value is null)
        {
            // A null reference or an empty Nullable throws ArgumentNullException naming the
            // caller's expression. A non-nullable value type never matches here.
            throw new ArgumentNullException(name, "Object cannot be null.");
        }
    }

    /// <summary>
    /// Throws an ArgumentException if the string is null or empty.
    /// </summary>
    /// <exception cref="ArgumentException"></exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNullOrEmpty([NotNull] string value,
        [CallerArgumentExpression("value")] string name = "")
    {
        // Delegates to ArgumentException.ThrowIfNullOrEmpty with the captured name. That method
        // throws ArgumentNullException for null and ArgumentException for an empty string.
        ArgumentException.ThrowIfNullOrEmpty(value, name);
    }


    /// <summary>
    /// Throws an ArgumentNullException if the collection is null or empty.
    /// </summary>
    /// <exception cref="ArgumentNullException"></exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNullOrEmpty<T>([NotNull] ICollection collection,
        [CallerArgumentExpression("collection")] string name = "")
    {
        // An empty collection also raises ArgumentNullException, not ArgumentException. T appears
        // in no parameter, so it cannot be inferred and callers must name it explicitly.
        if (collection is null || collection.Count <= 0)
        {
            throw new ArgumentNullException(name, "Collection cannot be null or empty.");
        }
    }

    /// <summary>
    /// Throws an ArgumentNullException if the collection is null or empty.
    /// </summary>
    /// <exception cref="ArgumentNullException"></exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNullOrEmpty<T>([NotNull] IEnumerable<T> collection,
        [CallerArgumentExpression("collection")] string name = "")
    {
        // Any() reads at most the first element, so a lazy sequence is partly run by this check.
        if (collection is null || !collection.Any())
        {
            throw new ArgumentNullException(name, "Collection cannot be null or empty.");
        }
    }

    /// <exception cref="ArgumentException"></exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static string NotEmpty(this string s,
        [CallerArgumentExpression("s")] string name = "")
    {
        // Passes its own captured name on, so the exception names the caller's expression rather
        // than s. With a string argument, this call resolves to the string overload.
        ThrowIfNullOrEmpty(s, name);
        return s;
    }

    /// <summary>
    /// Throws an ArgumentException if the string is null or whitespace.
    /// </summary>
    /// <exception cref="ArgumentException"></exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfStringIsNullOrWhitespace([NotNull] string value,
        [CallerArgumentExpression("value")] string name = "")
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(value, name);
    }

    /// <exception cref="ArgumentNullException"></exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void EnsureNotNull<T>([NotNull] this T value,
        [CallerArgumentExpression("value")] string name = "")
    {
        // For an unconstrained T, a non-nullable value type never equals null. Only null
        // references and empty Nullable values throw here.
        if (value == null)
        {
            throw new ArgumentNullException(name, "Value cannot be null.");
        }
    }

    /// <exception cref="ArgumentNullException"></exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    [return: NotNull]
    public static T OrThrow<T>([NotNull] this T? value,
        string? message = null,
        [CallerArgumentExpression("value")] string name = "")
    {
        if (value is null)
        {
            // When given, message replaces the default text, and the parameter name is still the
            // caller's expression.
            throw new ArgumentNullException(name, message ?? "Value cannot be null.");
        }

        return value;
    }

    /// <exception cref="ArgumentNullException"></exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    [return: NotNull]
    public static T OrThrow<T>([NotNull] this T? value,
        string? message = null,
        [CallerArgumentExpression("value")] string name = "") where T: struct
    {
        if (value is null)
        {
            throw new ArgumentNullException(name, message ?? "Value cannot be null.");
        }

        // The struct overload unwraps the Nullable. For example, a null int? throws, while an int?
        // holding 5 returns the plain int 5.
        return value.Value;
    }

    /// <exception cref="NotSupportedException"></exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [StackTraceHidden]
    public static void ThrowNotSupported(string message) => throw new NotSupportedException($"Not supported: {message}");

    /// <exception cref="InvalidOperationException"></exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfFalse(bool condition, string message)
    {
        // A false condition throws InvalidOperationException with the message as given and no
        // parameter name.
        if (!condition)
        {
            throw new InvalidOperationException(message);
        }
    }

    /// <summary>
    /// Conditional("DEBUG") removes calls to this method from builds where DEBUG is not defined.
    /// Where calls remain, the loop spins the calling thread until a debugger attaches.
    /// </summary>
    [Conditional("DEBUG")]
    public static void WaitForDebbuger()
    {
        while (!Debugger.IsAttached)
        {
        }
    }
}
