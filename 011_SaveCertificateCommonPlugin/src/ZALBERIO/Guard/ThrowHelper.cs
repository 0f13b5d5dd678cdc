using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace ZALBERIO.Guard;

/// <summary>
/// Ensures any condition an throw exceptions
/// </summary>
internal static class ThrowHelper
{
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
            throw new ArgumentNullException(name, message ?? "Value cannot be null.");
        }

        return value;
    }
}
