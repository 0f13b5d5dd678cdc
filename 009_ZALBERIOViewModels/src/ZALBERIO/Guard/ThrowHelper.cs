/*
 * Static guard helpers that validate arguments and throw standard exceptions.
 * CallerArgumentExpression makes the caller's expression text the parameter name in each error.
 * The class also holds a design-time switch and a debug wait. Several helpers are extension
 * methods, so they can be chained and return the checked value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;

using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.ViewModels;

namespace ZALBERIO.Guard;

/// <summary>
/// Guard and throw helpers.
/// </summary>
internal static class ThrowHelper
{
    /// <summary>
    /// Throws unless IsDesignTime has been set to true. The flag starts false, so design-only
    /// constructors such as the options monitor's fail at run time by default.
    /// </summary>
    [DebuggerHidden]
    [DebuggerStepThrough]
    public static void EnsureDesignTime()
    {
        if (!IsDesignTime)
        {
            throw new InvalidOperationException("This constructor is only available at design time.");
        }
    }

    public static bool IsDesignTime { get; set; }

    /// <summary>
    /// Passes the format key and the request id to SR.Format and wraps the result in
    /// RequestNotFoundException; DoesNotReturn lets flow analysis treat the call as terminating.
    /// </summary>
    [DoesNotReturn]
    internal static void ThrowRequestNotFound(int requestId, string messagef = "ThrowRequestNotFound_RequestWithIdWasNotFoundInAppDb")
    {
        throw new RequestNotFoundException(SR.Format(messagef, requestId));
    }

    /// <summary>
    /// For a non-nullable value type, value is never null, so this overload never throws.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNull<T>([NotNull] T value, [CallerArgumentExpression("value")] string name = "")
    {
        if (value is null)
        {
            throw new ArgumentNullException(name, "Object cannot be null.");
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNullOrEmpty([NotNull] string value, [CallerArgumentExpression("value")] string name = "")
    {
        ArgumentException.ThrowIfNullOrEmpty(value, name);
    }

    /// <summary>
    /// A non-null but empty collection also raises ArgumentNullException, because Count &lt;= 0
    /// shares the null branch.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNullOrEmpty<T>([NotNull] ICollection collection, [CallerArgumentExpression("collection")] string name = "")
    {
        if (collection == null || collection.Count <= 0)
        {
            throw new ArgumentNullException(name, "Collection cannot be null or empty.");
        }
    }

    /// <summary>
    /// Any() reads at most one element, so a lazy sequence is started once here and again by
    /// whatever enumerates it later.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNullOrEmpty<T>([NotNull] IEnumerable<T> collection, [CallerArgumentExpression("collection")] string name = "")
    {
        if (collection == null || !collection.Any())
        {
            throw new ArgumentNullException(name, "Collection cannot be null or empty.");
        }
    }

    /// <summary>
    /// Returns the string unchanged so it can be used inline, for example var n = name.NotEmpty();,
    /// and forwards name so errors report the caller's expression.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static string NotEmpty(this string s, [CallerArgumentExpression("s")] string name = "")
    {
        ThrowIfNullOrEmpty(s, name);
        return s;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfStringIsNullOrWhitespace([NotNull] string value, [CallerArgumentExpression("value")] string name = "")
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(value, name);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void EnsureNotNull<T>([NotNull] this T value, [CallerArgumentExpression("value")] string name = "")
    {
        if (value is null)
        {
            throw new ArgumentNullException(name, "Value cannot be null.");
        }
    }

    /// <summary>
    /// The reference overload returns the value itself, while the Nullable&lt;T&gt; overload below
    /// unwraps it to T. A null message falls back to the default text.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    [return: NotNull]
    public static T OrThrow<T>([NotNull] this T value, string message = null, [CallerArgumentExpression("value")] string name = "")
    {
        if (value is null)
        {
            throw new ArgumentNullException(name, message ?? "Value cannot be null.");
        }

        return value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    [return: NotNull]
    public static T OrThrow<T>([NotNull] this T? value, string message = null, [CallerArgumentExpression("value")] string name = "") where T : struct
    {
        if (!value.HasValue)
        {
            throw new ArgumentNullException(name, message ?? "Value cannot be null.");
        }

        return value.Value;
    }

    /// <summary>
    /// The message is prefixed with Not supported: before the exception is thrown.
    /// </summary>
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
    /// Calls are dropped unless DEBUG is defined. When kept, the thread spins until a debugger
    /// attaches and blocks forever if none does.
    /// </summary>
    [Conditional("DEBUG")]
    public static void WaitForDebbuger()
    {
        do
        {
        }
        while (!Debugger.IsAttached);
    }
}
