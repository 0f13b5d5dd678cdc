/*
 * Guard helpers that throw standard argument or operation exceptions when a value is null, empty
 * or whitespace, or when a condition is false, and otherwise return or pass the value through.
 * CallerArgumentExpression fills the name parameter with the text of the caller's argument, so
 * exceptions name the checked expression without the caller spelling it out. DebuggerStepThrough
 * and StackTraceHidden keep the helper frames out of debugger stepping and exception stack traces.
 * The qualified plugin uses OrThrow to unwrap a card that may be null.
 */
#nullable enable
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZALBERIO.Guard
{
    internal static class ThrowHelper
    {
        /// <summary>
        /// Works for references and nullable values; for a non-nullable value type the null check
        /// is never true.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        [StackTraceHidden]
        public static void ThrowIfNull<T>([NotNull] T value, [CallerArgumentExpression(nameof(value))] string name = "")
        {
            if (value is null)
            {
                throw new ArgumentNullException(name, "Object cannot be null.");
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        [StackTraceHidden]
        public static void ThrowIfNullOrEmpty([NotNull] string? value, [CallerArgumentExpression(nameof(value))] string name = "")
        {
            // The framework check throws ArgumentNullException for null and ArgumentException for
            // an empty string.
            ArgumentException.ThrowIfNullOrEmpty(value, name);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        [StackTraceHidden]
        public static void ThrowIfNullOrEmpty<T>([NotNull] ICollection? collection, [CallerArgumentExpression(nameof(collection))] string name = "")
        {
            // Null and empty both throw ArgumentNullException rather than ArgumentException.
            if (collection is null || collection.Count <= 0)
            {
                throw new ArgumentNullException(name, "Collection cannot be null or empty.");
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        [StackTraceHidden]
        public static void ThrowIfNullOrEmpty<T>([NotNull] IEnumerable<T>? collection, [CallerArgumentExpression(nameof(collection))] string name = "")
        {
            // Any() reads at most one element, so a long sequence is checked without being
            // enumerated in full.
            if (collection is null || !collection.Any())
            {
                throw new ArgumentNullException(name, "Collection cannot be null or empty.");
            }
        }

        /// <summary>
        /// Returns the same string, so a value can be checked inline, as in var p =
        /// path.NotEmpty(); the captured name is passed on, so the message names the caller's
        /// expression.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        [StackTraceHidden]
        public static string NotEmpty(this string s, [CallerArgumentExpression(nameof(s))] string name = "")
        {
            ThrowIfNullOrEmpty(s, name);
            return s;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        [StackTraceHidden]
        public static void ThrowIfStringIsNullOrWhitespace([NotNull] string? value, [CallerArgumentExpression(nameof(value))] string name = "")
        {
            // Strings holding only whitespace, such as "  ", are rejected along with null and
            // empty.
            ArgumentException.ThrowIfNullOrWhiteSpace(value, name);
        }

        /// <summary>
        /// Extension form of the null check; [NotNull] tells the compiler the value is non-null
        /// once the call returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        [StackTraceHidden]
        public static void EnsureNotNull<T>([NotNull] this T? value, [CallerArgumentExpression(nameof(value))] string name = "")
        {
            if (value is null)
            {
                throw new ArgumentNullException(name, "Value cannot be null.");
            }
        }

        /// <summary>
        /// A custom message replaces the default text; card.OrThrow() on a null card throws
        /// ArgumentNullException with parameter name "card" and otherwise returns the card.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        [StackTraceHidden]
        [return: NotNull]
        public static T OrThrow<T>([NotNull] this T? value, string? message = null, [CallerArgumentExpression(nameof(value))] string name = "")
        {
            if (value is null)
            {
                throw new ArgumentNullException(name, message ?? "Value cannot be null.");
            }

            return value;
        }

        /// <summary>
        /// Separate overload for Nullable&lt;T&gt; that unwraps the value, so an int? holding 5
        /// yields the int 5, while an empty one throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        [StackTraceHidden]
        [return: NotNull]
        public static T OrThrow<T>([NotNull] this T? value, string? message = null, [CallerArgumentExpression(nameof(value))] string name = "") where T : struct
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
            // Always throws, and the message gets a prefix, so "x" becomes "Not supported: x".
            throw new NotSupportedException("Not supported: " + message);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        [StackTraceHidden]
        public static void ThrowIfFalse(bool condition, string message)
        {
            // A false condition throws InvalidOperationException with the given message; true
            // returns without effect.
            if (condition is false)
            {
                throw new InvalidOperationException(message);
            }
        }

        /// <summary>
        /// Because of Conditional("DEBUG"), calls exist only when DEBUG is defined; there the loop
        /// spins until a debugger attaches.
        /// </summary>
        [Conditional("DEBUG")]
        public static void WaitForDebbuger()
        {
            while (!Debugger.IsAttached)
            {
            }
        }
    }
}
