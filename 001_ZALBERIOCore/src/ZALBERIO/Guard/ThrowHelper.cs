/*
 * Central throw and guard helpers. The Throw* methods build and raise the domain exceptions for
 * plugins, request parsing, ASN.1 content and CA request ids. The ThrowIf*, EnsureNotNull,
 * NotEmpty and OrThrow guards check a value and throw only when the check fails. Many take a
 * CallerArgumentExpression parameter, so the exception names the caller's own expression, and many
 * are marked DoesNotReturn or NotNull, so nullable analysis trusts the value after the call.
 * StackTraceHidden keeps the helper frame out of stack traces, so traces end at the calling code.
 */
using System.Collections;
using System.Diagnostics;
using System.Numerics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Plugins;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Core;
using ZALBERIO.Core.Services.Plugins;
using ZALBERIO.Core.Services.Request.Parsers;

namespace ZALBERIO.Guard;

internal static class ThrowHelper
{
    /// <summary>
    /// DoesNotReturn tells flow analysis that code after the call is unreachable. The argument is
    /// read only through CallerArgumentExpression, so ThrowArgumentException("bad", options.Path)
    /// reports the parameter name "options.Path".
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DoesNotReturn]
    [DebuggerHidden]
    [StackTraceHidden]
    internal static void ThrowArgumentException<T>(string message, T argument, [CallerArgumentExpression(nameof(argument))] string? argName = "")
    {
        throw new ArgumentException(message, argName);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DoesNotReturn]
    [DebuggerHidden]
    [StackTraceHidden]
    internal static void ThrowPluginHashMismatch(string pluginName, string expectedHash, string actualHash)
    {
        throw new PluginAssemblyHashMismatchException(pluginName, actualHash, expectedHash);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DoesNotReturn]
    [DebuggerHidden]
    [StackTraceHidden]
    internal static void ThrowInvalidXmlRequest(string xmlRequest)
    {
        // Keeps the rejected XML payload on the exception; the parameterless overload below raises
        // the same message without it.
        throw new InvalidXmlRequestException("Provided XML request data are not valid Orvane XML request.", xmlRequest);
    }

    /// <inheritdoc cref="ThrowInvalidXmlRequest(string)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DoesNotReturn]
    [DebuggerHidden]
    [StackTraceHidden]
    internal static void ThrowInvalidXmlRequest()
    {
        throw new InvalidXmlRequestException("Provided XML request data are not valid Orvane XML request.");
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DoesNotReturn]
    [DebuggerHidden]
    [StackTraceHidden]
    internal static void ThrowValidatorNotFoundException(string validatorName)
    {
        throw new ValidatorNotFoundException(validatorName);
    }
    
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DoesNotReturn]
    [DebuggerHidden]
    [StackTraceHidden]
    internal static void ThrowValidatorNotFoundException_RequiredValidator(string validatorName)
    {
        throw new ValidatorNotFoundException("Required validator {validatorName} not found.", validatorName);
    }
    
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DoesNotReturn]
    [DebuggerHidden]
    [StackTraceHidden]
    public static void ThrowMissingContentInAsn1(int[] expectedIndexes, int errorIndex)
    {
        // Lists the first errorIndex entries of expectedIndexes: for {3, 0, 1} and errorIndex 2
        // the message reads "Missing content of ASN1 at position: { 3 0 }". errorIndex must not
        // exceed the array length, or indexing throws IndexOutOfRangeException instead.
        StringBuilder sb = new StringBuilder();
        sb.Append("Missing content of ASN1 at position: { ");
        for (int i = 0; i < errorIndex; i++)
        {
            sb.Append(expectedIndexes[i]);
            sb.Append(' ');
        }
        sb.Append('}');
        throw new MissingContentInPkcs10Exception(sb.ToString());
    }
    
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerHidden]
    [StackTraceHidden]
    internal static void ThrowIfInvalidCaRequestId(this CertificateRequestModel req)
    {
        // Two separate checks give two messages: a missing id reports only the request Id, while
        // an unparseable one also echoes the stored value.
        if (req.RequestInfo.CaRequestId.IsNullOrEmpty())
        {
            throw new CaRequestIdException(SR.Format(nameof(SR.ThrowIfInvalidCaRequestId_RequestWithIdHasNoCaRequestId), req.Id));
        }

        // Only whether it parses matters, and the number is discarded; BigInteger.TryParse accepts
        // any length and a leading sign, so "123456789012345678901234567890" and "-7" pass while
        // "12a" fails.
        if (!BigInteger.TryParse(req.RequestInfo.CaRequestId, out _))
        {
            throw new CaRequestIdException(
                SR.Format(nameof(SR.ThrowIfInvalidCaRequestId_RequestWithIdHasCaRequestIdWhichIsInvalid), req.Id, req.RequestInfo.CaRequestId));
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerHidden]
    [StackTraceHidden]
    internal static void ThrowIfInvalidCaRequestId([NotNull] string caId)
    {
        // Unlike the model overload, failures here are framework exceptions: ArgumentNullException
        // or ArgumentException from the whitespace check, then FormatException from
        // BigInteger.Parse, whose result is discarded.
        ThrowIfStringIsNullOrWhitespace(caId);
        BigInteger.Parse(caId);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [StackTraceHidden]
    public static void ThrowWebLinkOpenedError(string url, Exception ex)
    {
        // The original exception becomes the inner exception, so the cause of the failed link open
        // is kept.
        throw new WebLinkOpenedException(SR.Format(nameof(SR.WebLinkHelper_OpenWebLink_UnknownError), url), ex);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [StackTraceHidden]
    public static void ThrowFileExists(string path)
    {
        throw new FileExistsException("File exists and overwrite is forbidden: " + path);
    }

    [DebuggerHidden, StackTraceHidden]
    public static void ThrowNoSuitablePluginVersionException(string errorMessage)
    {
        throw new NoSuitablePluginVersionException(errorMessage);
    }

    [DebuggerHidden, StackTraceHidden]
    public static void ThrowVersionParseException(string errorMessage)
    {
        throw new VersionParseException(errorMessage);
    }
    
    [DebuggerHidden, StackTraceHidden]
    public static void ThrowPluginDownloadException(string errorMessage)
    {
        throw new PluginDownloadException(errorMessage);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNull<T>([NotNull] T? value, [CallerArgumentExpression(nameof(value))] string? name = "")
    {
        // For a non-nullable value type the null test is never true, so this only guards
        // references and nullable values.
        if (value is null)
        {
            throw new ArgumentNullException(name, "Object cannot be null.");
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNullOrEmpty([NotNull] string? value, [CallerArgumentExpression(nameof(value))] string? name = "")
    {
        ArgumentException.ThrowIfNullOrEmpty(value, name);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNullOrEmpty<T>([NotNull] ICollection? collection, [CallerArgumentExpression(nameof(collection))] string? name = "")
    {
        // The property pattern fails for both null and a Count of 0, so an empty collection also
        // raises ArgumentNullException.
        if (collection is not { Count: > 0 })
        {
            throw new ArgumentNullException(name, "Collection cannot be null or empty.");
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfNullOrEmpty<T>([NotNull] this IEnumerable<T>? collection, [CallerArgumentExpression(nameof(collection))] string? name = "")
    {
        // Any() reads at most the first element, but a lazily produced sequence is still started
        // here and runs again if the caller enumerates it later.
        if (collection?.Any() is not true)
        {
            throw new ArgumentNullException(name, "Collection cannot be null or empty.");
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static string NotEmpty(this string? s, [CallerArgumentExpression(nameof(s))] string? name = "")
    {
        // Passes name through so the error names the caller's expression, then returns the checked
        // string for inline use, as in var id = input.NotEmpty();.
        ThrowIfNullOrEmpty(s, name);
        return s;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfStringIsNullOrWhitespace([NotNull] string? value, [CallerArgumentExpression(nameof(value))] string? name = "")
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(value, name);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void EnsureNotNull<T>([NotNull] this T value, [CallerArgumentExpression(nameof(value))] string? name = "")
    {
        // Same check as ThrowIfNull, but callable as an extension on any value, with its own
        // default message.
        if (value is null)
        {
            throw new ArgumentNullException(name, "Value cannot be null.");
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    [return: NotNull]
    public static T OrThrow<T>(
        [NotNull] this T? value,
        string? message = null,
        [CallerArgumentExpression(nameof(value))]
        string? name = ""
    )
    {
        if (value is null)
        {
            // A null message falls back to the default text; the parameter name still comes from
            // the caller's expression.
            throw new ArgumentNullException(name, message ?? "Value cannot be null.");
        }

        return value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    [return: NotNull]
    public static T OrThrow<T>(
        [NotNull] this T? value,
        string? message = null,
        [CallerArgumentExpression(nameof(value))]
        string? name = ""
    ) where T : struct
    {
        // The struct overload unwraps the Nullable, so an int? holding 5 comes back as the plain
        // int 5, and null throws.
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
        // The message gets a prefix: ThrowNotSupported("PKCS7") raises "Not supported: PKCS7".
        throw new NotSupportedException("Not supported: " + message);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [DebuggerStepThrough]
    [StackTraceHidden]
    public static void ThrowIfFalse(bool condition, string message)
    {
        // Throws InvalidOperationException, not an argument exception, which suits checks on state
        // rather than on inputs.
        if (!condition)
        {
            throw new InvalidOperationException(message);
        }
    }

    /// <summary>
    /// Conditional("DEBUG") removes calls to this method from builds without the DEBUG symbol; in a
    /// debug build the loop spins, blocking the calling thread until a debugger attaches.
    /// </summary>
    [Conditional("DEBUG")]
    public static void WaitForDebbuger()
    {
        while (!Debugger.IsAttached)
        {
            
        }
    }
}
