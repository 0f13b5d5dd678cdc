using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Security;
using Avalonia.Controls;

namespace ZALBERIO.Guard;

/// <summary>
/// Ensures any condition an throw exceptions
/// </summary>
internal static class ThrowHelper
{
    /// <summary>
    /// Ensures that the code is run in design time
    /// </summary>
    /// <exception cref="InvalidOperationException">Thrown when run in runtime</exception>
    [StackTraceHidden]
    [DebuggerHidden]
    public static void EnsureDesignTime()
    {
        // Design.IsDesignMode is true only inside the Avalonia designer previewer, so
        // parameterless constructors guarded by this call throw in the running application.
        if (!Design.IsDesignMode)
        {
            throw new InvalidOperationException("Empty constructor is only for design mode");
        }
    }

    /// <summary>
    /// Throws an <see cref="ArgumentNullException"/> if the input value is <see langword="null"/>.
    /// </summary>
    /// <typeparam name="T">The type of reference value being checked.</typeparam>
    /// <param name="value">The input value to test for <see langword="null"/>.</param>
    /// <param name="name">The name of the argument being tested.</param>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="value"/> is <see langword="null"/>.</exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNull<T>([NotNull] T? value, [CallerArgumentExpression("value")] string name = "")
    {
        if (value is not null)
        {
            return;
        }

        // The compiler fills name with the argument's source text, so ThrowIfNull(request.Card)
        // reports "request.Card" unless a name is passed explicitly.
        throw new ArgumentNullException(name, "Object cannot be null.");
    }

    /// <summary>
    /// Throws an <see cref="ArgumentNullException"/> if the input value is <see langword="null"/> or empty.
    /// </summary>
    /// <param name="value">The value to test.</param>
    /// <param name="name">The name of the parameter being tested.</param>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="value"/> is <see langword="null"/> or empty.</exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNullOrEmpty([NotNull] string? value, [CallerArgumentExpression("value")] string name = "")
    {
        // The base library raises ArgumentNullException for null and ArgumentException for an
        // empty string. A caller catching only ArgumentNullException misses the empty case.
        ArgumentException.ThrowIfNullOrEmpty(value, name);
    }

    /// <summary>
    /// Throws an <see cref="ArgumentNullException"/> if the input <see cref="ICollection"/> instance is <see langword="null"/> or empty.
    /// </summary>
    /// <param name="collection">The <see cref="ICollection"/> instance to test.</param>
    /// <param name="name">The name of the parameter being tested.</param>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="collection"/> is <see langword="null"/> or empty.</exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNullOrEmpty<T>([NotNull] ICollection? collection, [CallerArgumentExpression("collection")] string name = "")
    {
        // Count is read without enumerating. An empty collection raises the same
        // ArgumentNullException as null.
        if ((collection is not null) && (collection.Count > 0))
        {
            return;
        }

        throw new ArgumentNullException(name, "Collection cannot be null or empty.");
    }

    /// <summary>
    /// Throws an <see cref="ArgumentNullException"/> if the input <see cref="IEnumerable{T}"/> instance is <see langword="null"/> or empty.
    /// </summary>
    /// <param name="collection">The input <see cref="IEnumerable{T}"/> instance to test.</param>
    /// <param name="name">The name of the parameter being tested.</param>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="collection"/> is <see langword="null"/> or empty.</exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNullOrEmpty<T>([NotNull] IEnumerable<T>? collection, [CallerArgumentExpression("collection")] string name = "")
    {
        // Any() starts enumerating and reads at most one element. A lazy sequence therefore runs
        // its first step here, and a single-pass sequence can lose that element for the caller.
        if ((collection is not null) && collection.Any())
        {
            return;
        }

        throw new ArgumentNullException(name, "Collection cannot be null or empty.");
    }

    /// <summary>
    /// Throws if a string is empty or null.
    /// </summary>
    /// <param name="s">The string that shouldn't be empty.</param>
    /// <param name="name">The name of the parameter being tested.</param>
    /// <returns>The same <see cref="string"/> object as <paramref name="s"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static string NotEmpty(this string s, [CallerArgumentExpression("s")] string name = "")
    {
        // Passing name on keeps the caller's expression in the exception instead of "s".
        ThrowIfNullOrEmpty(s, name);

        // Returning the same instance allows inline checks such as _id = id.NotEmpty();
        return s;
    }

    /// <summary>
    /// Throws an <see cref="ArgumentException"/> if the input value is empty, <see langword="null"/> or consists only of white-space characters.
    /// </summary>
    /// <param name="value">The value to test.</param>
    /// <param name="name">The name of the parameter being tested.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfStringIsNullOrWhitespace([NotNull] string? value, [CallerArgumentExpression("value")] string name = "")
    {
        // Whitespace-only input such as "   " raises ArgumentException, and null raises
        // ArgumentNullException.
        ArgumentException.ThrowIfNullOrWhiteSpace(value, name);
    }

    /// <summary>
    /// Throws an <see cref="ArgumentNullException"/> if the input value is <see langword="null"/>.
    /// </summary>
    /// <typeparam name="T">The type of reference value being checked.</typeparam>
    /// <param name="value">Value represented by the extension.</param>
    /// <param name="name">The name of the argument being tested.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void EnsureNotNull<T>([NotNull] this T? value, [CallerArgumentExpression("value")] string name = "")
    {
        // The NotNull attribute lets the compiler treat value as non-null after this call returns.
        if (value is null)
        {
            throw new ArgumentNullException(name, "Value cannot be null.");
        }
    }

    /// <summary>
    /// Throws an <see cref="ArgumentNullException"/> if the input value is <see langword="null"/>.
    /// </summary>
    /// <typeparam name="T">The type of reference value being checked.</typeparam>
    /// <param name="value">Value represented by the extension.</param>
    /// <param name="message"> The message to be used in the exception.</param>
    /// <param name="name">The name of the argument being tested.</param>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="value"/> is <see langword="null"/>.</exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    [return: NotNull]
    public static T OrThrow<T>([NotNull] this T? value, string? message = null, [CallerArgumentExpression("value")] string name = "")
    {
        if (value is null)
        {
            // A null message falls back to the default text. The name is the caller's expression,
            // so config.Path.OrThrow() reports "config.Path".
            throw new ArgumentNullException(name, message ?? "Value cannot be null.");
        }

        return value;
    }

    /// <summary>
    /// Throws an <see cref="ArgumentNullException"/> if the input value is <see langword="null"/>.
    /// </summary>
    /// <typeparam name="T">The type of not null value being checked.</typeparam>
    /// <param name="value">Value represented by the extension.</param>
    /// <param name="message"> The message to be used in the exception.</param>
    /// <param name="name">The name of the argument being tested.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    [return: NotNull]
    public static T OrThrow<T>([NotNull] this T? value, string? message = null, [CallerArgumentExpression("value")] string name = "")
        where T : struct
    {
        if (value is null)
        {
            throw new ArgumentNullException(name, message ?? "Value cannot be null.");
        }

        // The struct constraint picks this overload for nullable value types and unwraps them, so
        // an int? argument comes back as a plain int.
        return value.Value;
    }

    /// <summary>
    /// Throws an <see cref="NotSupportedException"/>.
    /// </summary>
    /// <param name="message">The message appended to the exception text.</param>
    /// <exception cref="NotSupportedException">Thrown with exception message.</exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [StackTraceHidden]
    public static void ThrowNotSupported(string message)
    {
        // The message gets a fixed prefix, so ThrowNotSupported("PFX") throws "Not supported:
        // PFX".
        throw new NotSupportedException("Not supported: " + message);
    }

    /// <summary>
    /// Throws an <see cref="InvalidOperationException"/> if the input value is <see langword="false"/>.
    /// </summary>
    /// <param name="condition">The value to test.</param>
    /// <param name="message">The message to be used in the exception.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfFalse(bool condition, string message)
    {
        if (condition is false)
        {
            // InvalidOperationException marks a broken state rather than a bad argument.
            throw new InvalidOperationException(message);
        }
    }

    /// <summary>
    /// Waits until a debugger is attached. It is a no-op if the debugger is already attached.
    /// </summary>
    [Conditional("DEBUG")]
    public static void WaitForDebbuger()
    {
        // Spins on a full CPU core until a debugger attaches, and never returns otherwise. The
        // Conditional attribute removes every call to this method from builds without DEBUG, so
        // release builds never block here.
        while (!Debugger.IsAttached)
        {
        }
    }
}
