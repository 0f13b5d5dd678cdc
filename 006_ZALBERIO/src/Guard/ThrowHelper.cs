/*
 * Guard helpers that check arguments and state and throw standard exceptions, plus a security
 * exception for an operator who is not logged in. Most methods hide themselves from stack traces
 * and debugger stepping, so a failure is reported against the calling line. The parameter name in
 * each exception comes from CallerArgumentExpression, so it is the caller's source text, such as
 * "options.Name".
 */
using Avalonia.Controls;
using ZALBERIO.Abstractions.Services.Security;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace ZALBERIO.Guard;

internal static class ThrowHelper
{
    /// <summary>
    /// Guards parameterless constructors that exist only for the designer; outside design mode it
    /// throws InvalidOperationException.
    /// </summary>
    [StackTraceHidden]
    [DebuggerHidden]
    public static void EnsureDesignTime()
    {
        if (!Design.IsDesignMode)
        {
            throw new InvalidOperationException("Empty constructor is only for design mode");
        }
    }

    /// <summary>
    /// Always throws. The code is fixed to OperatorNotLoggedIn, and only the message varies.
    /// </summary>
    [StackTraceHidden]
    [DebuggerHidden]
    public static void ThrowOperatorNotLoggedIn(string errorMessage)
    {
        throw new SecurityViolationException(SecurityViolationCode.OperatorNotLoggedIn, errorMessage);
    }


    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNull<T>([NotNull] T? value, [CallerArgumentExpression("value")] string name = "")
    {
        if (value is null)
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

    /// <summary>
    /// Checks Count without enumerating, and both null and zero items raise ArgumentNullException.
    /// T cannot be inferred from an ICollection argument, so a call without explicit type
    /// arguments, for example with a byte[], binds to the IEnumerable&lt;T&gt; overload instead.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNullOrEmpty<T>([NotNull] ICollection? collection, [CallerArgumentExpression("collection")] string name = "")
    {
        if (collection is not { Count: > 0 })
        {
            throw new ArgumentNullException(name, "Collection cannot be null or empty.");
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNullOrEmpty<T>([NotNull] IEnumerable<T>? collection, [CallerArgumentExpression("collection")] string name = "")
    {
        // Any() begins enumerating the sequence, so a lazy query is partly evaluated by this
        // check.
        if (collection is null || !collection.Any())
        {
            throw new ArgumentNullException(name, "Collection cannot be null or empty.");
        }
    }

    /// <summary>
    /// Returns the same string after the check so it can be used inline, e.g. var path =
    /// input.NotEmpty(); an empty input throws ArgumentException naming "input".
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static string NotEmpty(this string? s, [CallerArgumentExpression("s")] string name = "")
    {
        ThrowIfNullOrEmpty(s, name);
        return s;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfStringIsNullOrWhitespace([NotNull] string? value, [CallerArgumentExpression("value")] string name = "")
    {
        // Null throws ArgumentNullException, while "" or an all-whitespace value such as "  "
        // throws ArgumentException.
        ArgumentException.ThrowIfNullOrWhiteSpace(value, name);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void EnsureNotNull<T>([NotNull] this T? value, [CallerArgumentExpression("value")] string name = "")
    {
        if (value is null)
        {
            throw new ArgumentNullException(name, "Value cannot be null.");
        }
    }

    /// <summary>
    /// Reference-type form: it returns the value unchanged when present, so x.OrThrow("msg") checks
    /// and unwraps in one call, and a given message replaces the default text.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    [return: NotNull]
    public static T OrThrow<T>([NotNull] this T? value, string? message = null, [CallerArgumentExpression("value")] string name = "")
    {
        if (value is null)
        {
            throw new ArgumentNullException(name, message ?? "Value cannot be null.");
        }

        return value;
    }

    /// <summary>
    /// Nullable-struct form: it returns the underlying value, so an int? holding 5 yields the int
    /// 5, and null throws.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    [return: NotNull]
    public static T OrThrow<T>([NotNull] this T? value, string? message = null, [CallerArgumentExpression("value")] string name = "")
        where T : struct
    {
        if (!value.HasValue)
        {
            throw new ArgumentNullException(name, message ?? "Value cannot be null.");
        }

        return value.Value;
    }


    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [StackTraceHidden]
    public static void ThrowNotSupported(string message)
    {
        // Prefixes the message, so "export" becomes "Not supported: export".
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
    /// Removed from non-DEBUG builds. In DEBUG it spins on the calling thread until a debugger
    /// attaches and never returns if none does.
    /// </summary>
    [Conditional("DEBUG")]
    public static void WaitForDebbuger()
    {
        do { } while (!Debugger.IsAttached);
    }
}
