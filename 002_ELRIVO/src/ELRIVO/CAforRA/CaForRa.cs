using ZALBERIO.Guard;
using JetBrains.Annotations;
using System.Runtime.InteropServices;

namespace ELRIVO.CAforRA;

/// <summary>
/// Represents information about a invalid item.
/// </summary>
/// <param name="Name">The name of the invalid item.</param>
/// <param name="Reason">The reason why the item is invalid.</param>
public record InvalidItem([UsedImplicitly] string Name, [UsedImplicitly] string Reason);

/// <summary>
/// Provides methods for validating and processing PKCS#10 certificate signing requests.
/// </summary>
public static class CaForRa
{
    // PrintErrors writes each entry as its name and reason split by FieldSeparator, and joins the
    // entries with EntrySeparator. The native text is taken as is, so no character in it needs
    // escaping.
    private const string FieldSeparator = "\u001F";
    private const string EntrySeparator = "\u001E";

    /// <summary>
    /// Runs once, before the first use of CaForRa. If it throws, the runtime wraps the error in
    /// TypeInitializationException, and every later access to the type fails the same way.
    /// </summary>
    static CaForRa()
    {
        if (PInvoke.ICARACALIB_InitOpenSSL() != ReturnCode.CALIB_OK)
        {
            throw new CaForRaException("Failed to initialize OpenSSL");
        }
    }

    /// <summary>
    /// Converts a PKCS#10 request in PEM format to a human-readable string representation.
    /// </summary>
    /// <param name="pkcs10">The PKCS#10 request in PEM format.</param>
    /// <returns>A string representation of the PKCS#10 request.</returns>
    public static string Pkcs10ToString(string pkcs10)
    {
        ThrowHelper.ThrowIfStringIsNullOrWhitespace(pkcs10);
        nint dumpPtr = 0;
        nint tracePtr = 0;

        if (PInvoke.ICARACALIB_ConvertX509Req2Txt(pkcs10, ref dumpPtr, ref tracePtr) != ReturnCode.CALIB_OK)
        {
            // Both out pointers are native allocations released through ICARACALIB_Free. The dump
            // is dropped and the trace is kept as text for the exception.
            dumpPtr.Free();
            var trace = tracePtr.ToStringWithFree();
            throw new CaForRaException("Failed to convert PKCS10 to text", trace);
        }

        var dump = dumpPtr.ToStringWithFree();
        // The native dump escapes non-ASCII bytes as \xx hex pairs, which UnescapeUTF8 turns back
        // into text.
        return dump.UnescapeUTF8();
    }

    /// <summary>
    /// Converts a PEM encoded certificate to a human-readable string representation.
    /// </summary>
    /// <param name="pem">The PEM encoded certificate.</param>
    /// <returns>A string representation of the PEM certificate.</returns>
    public static string PemToString(string pem)
    {
        ThrowHelper.ThrowIfStringIsNullOrWhitespace(pem);
        nint dumpPtr = 0;
        nint tracePtr = 0;

        if (PInvoke.ICARACALIB_ConvertX509Cert2Txt(pem, ref dumpPtr, ref tracePtr) != ReturnCode.CALIB_OK)
        {
            dumpPtr.Free();
            var trace = tracePtr.ToStringWithFree();
            throw new CaForRaException("Failed to convert PEM to text", trace);
        }

        var dump = dumpPtr.ToStringWithFree();
        return dump.UnescapeUTF8();
    }

    /// <summary>
    /// Validates an email address based on RFC 822 syntax rules.
    /// </summary>
    /// <returns>True if the email is valid; otherwise, false.</returns>
    public static bool ValidateEmail(string email)
    {
        // Only CALIB_OK counts as valid. Any other code, including library errors, returns false
        // rather than throwing.
        var rc = PInvoke.ICARACALIB_CheckEmailSAN(email);
        return rc == ReturnCode.CALIB_OK;
    }

    /// <summary>
    /// Validates a PKCS#10 certification request in PEM format.
    /// Validation involves structure, policy, extensions, and Subject Name of the request.
    /// </summary>
    /// <param name="pem">The certification request in PEM format.</param>
    /// <param name="billingType">The billing type associated with the request.</param>
    /// <param name="certificationPolicyOid">The certification policy OID to validate against.</param>
    /// <param name="logValidationTrace">
    /// An optional action to log validation trace information using OpenSSL Bio functions.
    /// </param>
    /// <returns>
    /// A read-only collection containing the list of invalid items found during the validation process.
    /// </returns>
    public static IReadOnlyCollection<InvalidItem> ValidatePkcs10(string? pem, string? billingType, string? certificationPolicyOid, Action<string>? logValidationTrace = null)
    {
        ThrowHelper.ThrowIfStringIsNullOrWhitespace(pem);
        ThrowHelper.ThrowIfStringIsNullOrWhitespace(billingType);
        ThrowHelper.ThrowIfStringIsNullOrWhitespace(certificationPolicyOid);
        List<InvalidItem> result = [];
        nuint wrongentry = 0;
        nint tracePtr = 0;
        // First of two passes: the subject name is checked here and the extensions below. Items
        // from both passes go into one list.
        var rc = PInvoke.ICARACALIB_CP_X509_Check(pem, DORTELOR_CP_X509_CHECK.DORTELOR_CP_X509_CHECK_NAME, certificationPolicyOid, billingType, DORTELOR_CP_Source.DORTELOR_CP_Source_Request, ref wrongentry, ref tracePtr);
        // These three codes mean the request broke the policy, so they become InvalidItem entries.
        // Any other non-OK code throws.
        if (rc != ReturnCode.CALIB_OK && (rc == ReturnCode.CALIB_CHECKREQ_WRONGENTRY_IN_REQ || rc == ReturnCode.CALIB_CHECKREQ_TOO_MANY_OCCURRENCES || rc == ReturnCode.CALIB_CHECKREQ_FAILED))
        {
            // validation failed
            var errors = PrintErrors(pem, DORTELOR_CP_X509_CHECK.DORTELOR_CP_X509_CHECK_NAME, wrongentry);
            // The literal "no error" holds no entry and is skipped.
            if (!string.IsNullOrEmpty(errors) && errors != "no error")
            {
                result.AddRange(ToInvalidItems(errors));
            }

            if (logValidationTrace is not null)
            {
                logValidationTrace(tracePtr.ToStringWithFree());
            }
        }
        else if (rc != ReturnCode.CALIB_OK)
        {
            wrongentry.Free();
            var trace = tracePtr.ToStringWithFree();
            throw new CaForRaException($"Failed to validate PKCS10 subject, error code: {rc}", trace);
        }

        // Frees the first pass's wrongentry and resets it to 0, so the extension check starts from
        // a clean value.
        wrongentry.Free();
        // Same call with CHECK_EXTENSIONS. Its result codes are handled the same way as in the
        // name pass.
        rc = PInvoke.ICARACALIB_CP_X509_Check(pem, DORTELOR_CP_X509_CHECK.DORTELOR_CP_X509_CHECK_EXTENSIONS, certificationPolicyOid, billingType, DORTELOR_CP_Source.DORTELOR_CP_Source_Request, ref wrongentry, ref tracePtr);
        if (rc != ReturnCode.CALIB_OK && (rc == ReturnCode.CALIB_CHECKREQ_WRONGENTRY_IN_REQ || rc == ReturnCode.CALIB_CHECKREQ_TOO_MANY_OCCURRENCES || rc == ReturnCode.CALIB_CHECKREQ_FAILED))
        {
            // validation failed
            var errors = PrintErrors(pem, DORTELOR_CP_X509_CHECK.DORTELOR_CP_X509_CHECK_EXTENSIONS, wrongentry);
            if (!string.IsNullOrEmpty(errors) && errors != "no error")
            {
                result.AddRange(ToInvalidItems(errors));
            }

            if (logValidationTrace is not null)
            {
                logValidationTrace(tracePtr.ToStringWithFree());
            }
        }
        else if (rc != ReturnCode.CALIB_OK)
        {
            wrongentry.Free();
            var trace = tracePtr.ToStringWithFree();
            throw new CaForRaException($"Failed to validate PKCS10 extensions, error code: {rc}", trace);
        }


        wrongentry.Free();
        tracePtr.Free();
        return result;
    }

    /// <summary>
    /// Extracts the EOP national identification number from a PKCS10 certification request.
    /// </summary>
    /// <param name="pkcs10">The PKCS10 certification request in PEM format.</param>
    /// <returns>The extracted EOP number from the request, or null if the extraction fails or there is no EOP number.</returns>
    public static unsafe string? GetEopNumberFromRequest(string? pkcs10)
    {
        ThrowHelper.ThrowIfStringIsNullOrWhitespace(pkcs10);
        // 9 + 1 = 10 chars on the stack, room for the number and its NUL terminator.
        const int max = PInvoke.EOP_IDENTIFICATION_NUMBER_LEN + 1;
        char* dest = stackalloc char[max];
        // The native side writes a NUL-terminated ANSI string into the buffer, and PtrToStringAnsi
        // reads up to the first zero byte.
        var rc = PInvoke.ICARACALIB_GetNationalIdentificationNumberEOP(pkcs10, (nint)dest);
        if (rc != ReturnCode.CALIB_OK)
        {
            // Failure, including a request with no EOP number, yields null instead of an
            // exception.
            return null;
        }
        return Marshal.PtrToStringAnsi((nint)dest);
    }

    /// <summary>
    /// Retrieves the DORTELOR card number from a PKCS#10 certification request.
    /// </summary>
    /// <param name="pkcs10">The PKCS#10 certification request.</param>
    /// <returns>The DORTELOR card number as a string if found; otherwise, null.</returns>
    public static unsafe string? GetDortelorCardNumberFromRequest(string? pkcs10)
    {
        ThrowHelper.ThrowIfStringIsNullOrWhitespace(pkcs10);
        const int max = PInvoke.DORTELOR_INFO_SMARTCARD_NUMBER_LEN + 1; // +1 for the null terminator
        // 16 + 1 = 17 chars on the stack.
        char* dest = stackalloc char[max];
        var rc = PInvoke.ICARACALIB_GetCardNumberFromSmartCardInfoAttr(pkcs10, (nint)dest);
        if (rc != ReturnCode.CALIB_OK)
        {
            // Any non-OK code, such as a request without a card number, returns null.
            return null;
        }
        return Marshal.PtrToStringAnsi((nint)dest);
    }

    /// <summary>
    /// Retrieves the key information from a PKCS#10 certification request.
    /// </summary>
    /// <param name="pkcs10">The PKCS#10 certification request.</param>
    /// <param name="keyLength">The length of the key in bits.</param>
    /// <param name="keyModulusHashSha1">The SHA1 hash of the key modulus in bytes.</param>
    /// <param name="keyAlgorithmOid">The OID of the key algorithm.</param>
    /// <param name="signatureAlgorithmOid">The OID of the signature algorithm.</param>
    /// <exception cref="CaForRaException">Thrown when the operation fails. The exception contains detailed error reason.</exception>
    public static void GetRequestKeyInfo(string pkcs10, out int keyLength, out byte[] keyModulusHashSha1, out string keyAlgorithmOid, out string signatureAlgorithmOid)
    {
        ThrowHelper.ThrowIfStringIsNullOrWhitespace(pkcs10);
        keyLength = 0;
        nint keyMod = 0;
        nint keyAlg = 0;
        nint keySig = 0;
        // keyLength is in bits. The other three outputs are native strings that this method must
        // free.
        var rc = PInvoke.ICARACALIB_X509Req_GetItems(pkcs10, ref keyLength, ref keyMod, ref keyAlg, ref keySig);
        if (rc != ReturnCode.CALIB_OK)
        {
            // Every pointer is released on failure. Free skips any that are still 0.
            keyMod.Free();
            keyAlg.Free();
            keySig.Free();
            throw new CaForRaException($"Failed to get key info from PKCS10, error code: {rc}");
        }

        var keyModulusString = keyMod.ToStringWithFree();
        // These bytes are the ASCII encoding of the returned text as is. No hex or base64 decoding
        // is applied.
        keyModulusHashSha1 = System.Text.Encoding.ASCII.GetBytes(keyModulusString);
        keyAlgorithmOid = keyAlg.ToStringWithFree();
        signatureAlgorithmOid = keySig.ToStringWithFree();
    }

    private static string PrintErrors(string pem, DORTELOR_CP_X509_CHECK type, nuint pWrongentry)
    {
        nint result = 0;
        // Each %s is filled with Name first, then Reason. If the call writes nothing, result stays 0
        // and an empty string comes back.
        PInvoke.ICARACALIB_CP_X509_PrintErrors(pem, type, pWrongentry, "%s" + FieldSeparator + "%s", EntrySeparator, ref result);

        return result.ToStringWithFree();
    }

    private static IEnumerable<InvalidItem> ToInvalidItems(string errors)
        => errors.Split(EntrySeparator).Select(entry => entry.Split(FieldSeparator, 2)).Select(fields => new InvalidItem(fields[0], fields[1]));

    /// <summary>
    /// Takes the pointer by ref so the caller's variable is zeroed after freeing. A later Free or
    /// ToStringWithFree on it then does nothing.
    /// </summary>
    private static string ToStringWithFree(this ref nint ptr)
    {
        if (ptr == 0) { return string.Empty; }

        // The finally block frees the native buffer even if reading it throws.
        try
        {
            return Marshal.PtrToStringAnsi(ptr) ?? "";
        }
        finally
        {
            PInvoke.ICARACALIB_Free((nuint)ptr);
            ptr = 0;
        }
    }

    /// <summary>
    /// Same ref zeroing rule as ToStringWithFree. A zero pointer is ignored.
    /// </summary>
    private static void Free(this ref nint ptr)
    {
        if (ptr == 0) { return; }
        PInvoke.ICARACALIB_Free((nuint)ptr);
        ptr = 0;
    }

    /// <summary>
    /// nuint variant, used for the wrongentry value.
    /// </summary>
    private static void Free(this ref nuint ptr)
    {
        if (ptr == 0) { return; }
        PInvoke.ICARACALIB_Free(ptr);
        ptr = 0;
    }

    /// <summary>
    /// Unescape the OpenSSL escaping sequences into UTF-8 bytes.
    /// There is `\,` after which CSV parsers are confused.
    /// Otherwise the standard OpenSSL escaping sequences format is: `\ab`,
    /// where `ab` means one byte in hex format (`[A-Fa-f0-9]`), OpenSSL uses for example:
    /// `\c3\a9` for character `é`
    /// `\0a` for newline
    /// </summary>
    private static string UnescapeUTF8(this string input)
    {
        var pattern = @"\\([A-Fa-f0-9]{2})";
        var regex = new System.Text.RegularExpressions.Regex(pattern);
        // Each \xx pair becomes one char holding that byte value, and every char is then cast to a
        // byte. So "\c3\a9" yields bytes C3 A9, which decode below as "é".
        var bytes = regex.Replace(input, match =>
            ((char)Convert.ToByte(match.Groups[1].Value, 16)).ToString())
            .Select(c => (byte)c)
            .ToArray();
        // The \, escape is not a hex pair, so it is handled separately after UTF-8 decoding.
        return System.Text.Encoding.UTF8.GetString(bytes)
            .Replace(@"\,", ",");
    }
}
