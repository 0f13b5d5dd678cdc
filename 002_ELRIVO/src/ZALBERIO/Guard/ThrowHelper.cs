/*
 * Guard helpers that check an argument or condition and throw the matching exception when the
 * check fails. All but the debug wait are inlined and hidden from stack traces, and
 * CallerArgumentExpression fills the name with the caller's argument text, so the exception names
 * the checked expression. The NotNull attributes let nullable analysis treat the value as non-null
 * after a call returns.
 */
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
namespace ZALBERIO.Guard;

internal static class ThrowHelper
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [StackTraceHidden]
    [DebuggerStepThrough]
    public static void ThrowIfNull<T>([NotNull] T value, [CallerArgumentExpression(nameof(value))] string name = "")
    {
        if (value is null)
        {
            throw new ArgumentNullException(name, "Object cannot be null.");
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [StackTraceHidden]
    [DebuggerStepThrough]
    public static void ThrowIfNullOrEmpty([NotNull] string? value, [CallerArgumentExpression(nameof(value))] string name = "")
    {
        // Null throws ArgumentNullException and "" throws ArgumentException, but whitespace such
        // as " " passes.
        ArgumentException.ThrowIfNullOrEmpty(value, name);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [StackTraceHidden]
    [DebuggerStepThrough]
    public static void ThrowIfNullOrEmpty<T>([NotNull] ICollection collection, [CallerArgumentExpression(nameof(collection))] string name = "")
    {
        // An empty collection also raises ArgumentNullException, not ArgumentException, so callers
        // catching by type see one exception for both cases.
        if (collection == null || collection.Count <= 0)
        {
            throw new ArgumentNullException(name, "Collection cannot be null or empty.");
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [StackTraceHidden]
    [DebuggerStepThrough]
    public static void ThrowIfNullOrEmpty<T>([NotNull] IEnumerable<T> collection, [CallerArgumentExpression(nameof(collection))] string name = "")
    {
        // Any() pulls at most one element, so a lazily built sequence is started here and again by
        // whatever the caller does with it.
        if (collection == null || !collection.Any())
        {
            throw new ArgumentNullException(name, "Collection cannot be null or empty.");
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [StackTraceHidden]
    [DebuggerStepThrough]
    public static void ThrowIfStringIsNullOrWhitespace([NotNull] string value, [CallerArgumentExpression(nameof(value))] string name = "")
    {
        // Null throws ArgumentNullException, while "" or "  " throw ArgumentException.
        ArgumentException.ThrowIfNullOrWhiteSpace(value, name);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [StackTraceHidden]
    [DebuggerStepThrough]
    public static void EnsureNotNull<T>([NotNull] this T value, [CallerArgumentExpression(nameof(value))] string name = "")
    {
        // For a non-nullable value type T this test is never true, so the call never throws.
        if (value is null)
        {
            throw new ArgumentNullException(name, "Value cannot be null.");
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [StackTraceHidden]
    [DebuggerStepThrough]
    [return: NotNull]
    public static T OrThrow<T>([NotNull] this T? value, [CallerArgumentExpression(nameof(value))] string name = "")
    {
        if (value is null)
        {
            throw new ArgumentNullException(name, "Value cannot be null.");
        }

        return (T)value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [StackTraceHidden]
    [DebuggerStepThrough]
    [return: NotNull]
    public static T OrThrow<T>([NotNull] this T? value, [CallerArgumentExpression(nameof(value))] string name = "") where T : struct
    {
        if (value is null)
        {
            throw new ArgumentNullException(name, "Value cannot be null.");
        }

        // Here T? is Nullable<T>, and the cast unwraps it to its value.
        return (T)value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [StackTraceHidden]
    public static void ThrowNotSupported(string message)
    {
        // ThrowNotSupported("x") throws with the message "Not supported: x".
        throw new NotSupportedException("Not supported: " + message);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [StackTraceHidden]
    [DebuggerStepThrough]
    public static void ThrowIfFalse(bool condition, string message)
    {
        if (!condition)
        {
            throw new InvalidOperationException(message);
        }
    }

    /// <summary>
    /// Calls to this method are removed from builds compiled without the DEBUG symbol.
    /// </summary>
    [Conditional("DEBUG")]
    public static void WaitForDebbuger()
    {
        // The empty loop busy-polls, keeping a core busy and never returning until a debugger
        // attaches.
        do
        {
        }
        while (!Debugger.IsAttached);
    }
}
