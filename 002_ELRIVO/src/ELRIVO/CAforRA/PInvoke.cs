using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace ELRIVO.CAforRA;

/// <summary>
/// Error codes for C API.
/// </summary>
internal enum ReturnCode
{
    /// <summary>
    /// The operation was successful. No error occurred.
    /// </summary>
    CALIB_OK = 0,

    /// <summary>
    /// Bad parameter passed.
    /// </summary>
    CALIB_BAD_PARAM,

    /// <summary>
    /// Loading request failed.
    /// </summary>
    CALIB_LOAD_REQUEST,

    /// <summary>
    /// Not enough memory for operation.
    /// </summary>
    CALIB_OUT_OF_MEMORY,

    /// <summary>
    /// Generic Error.
    /// </summary>
    CALIB_FUNERR,

    /// <summary>
    /// Wrong entry of the request's subject detected,
    /// DORTELOR_CP_X509_PrintErrors can be called to obtain the error.
    /// </summary>
    CALIB_CHECKREQ_WRONGENTRY_IN_REQ,

    /// <summary>
    /// Too many occurrences of an entry in the request's subject detected,
    /// DORTELOR_CP_X509_PrintErrors can be called to obtain the error.
    /// </summary>
    CALIB_CHECKREQ_TOO_MANY_OCCURRENCES,

    /// <summary>
    /// OpenSSL returned an error code.
    /// </summary>
    CALIB_CHECKREQ_OPENSSL_ERROR,

    /// <summary>
    /// Request validation failed.
    /// </summary>
    CALIB_CHECKREQ_FAILED,

    /// <summary>
    /// Incorrect signature giving a certificate.
    /// </summary>
    CALIB_CHECK_NOK,

    /// <summary>
    /// Loading certificate failed.
    /// </summary>
    CALIB_LOAD_CERTIFICATE,

    /// <summary>
    /// Not initialized.
    /// </summary>
    CALIB_NOT_INITIALIZED,

    /// <summary>
    /// OpenSSL not initialized.
    /// </summary>
    CALIB_NOT_FOUND,

    /// <summary>
    /// Getting data from a X509 structure failed.
    /// This happened typically when the X509 structure does not meet policy requirements.
    /// For example, 'no critical SAN',  'no IA5 in SAN'.
    /// </summary>
    CALIB_X509_GET_DATA_FAILED,

    /// <summary>
    /// Loading engine failed.
    /// </summary>
    CALIB_ENGINE_LOADING_FAILED,

    /// <summary>
    /// Key generation failed.
    /// </summary>
    CALIB_ENGINE_MAKEKEY_FAILED,

    /// <summary>
    /// Failed to generate self-signed certificate/
    /// </summary>
    CALIB_CERT_SELFSIGN__FAILED,

    /// <summary>
    /// Signiature of PDF failed.
    /// </summary>
    CALIB_SIGN_FAILED,

    /// <summary>
    /// User cancelled the signature process.
    /// </summary>
    CALIB_SIGN_CANCELLED_USER,

    /// <summary>
    /// Convert to CMS failed.
    /// </summary>
    CALIB_I2D_CMS_FAILED,

    /// <summary>
    /// Json formatting failed in error printing.
    /// </summary>
    CALIB_JSON_FAILED,

    /// <summary>
    /// OpenSSL error.
    /// </summary>
    CALIB_OPENSSL_ERROR,

    /// <summary>
    /// Loading public key failed.
    /// </summary>
    CALIB_LOAD_PUBKEY,

    /// <summary>
    /// Verifying signature failed.
    /// </summary>
    CALIB_VERIFY_ERROR,
}

// Format of the info data provide by the function ICARACALIB_GetCardNumberFromSmartCardInfoAttr
internal partial class PInvoke
{
    /// <summary>
    /// Card number length in characters, excluding the NUL terminator. Callers allocate one more.
    /// </summary>
    public const int DORTELOR_INFO_SMARTCARD_NUMBER_LEN = 16;

    /// <summary>
    /// EOP number length in characters, excluding the NUL terminator. Callers allocate one more.
    /// </summary>
    public const int EOP_IDENTIFICATION_NUMBER_LEN = 9;
    /// <summary>
    /// Library name without prefix or extension. The runtime probes platform forms such as
    /// dortelor_caforra.dll or libdortelor_caforra.so.
    /// </summary>
    private const string DLL_NAME = "dortelor_caforra";

    /// <summary>
    /// OpenSSL initializes.
    /// </summary>
    [LibraryImport(DLL_NAME)]
    public static partial ReturnCode ICARACALIB_InitOpenSSL();

    /// <summary>
    /// OpenSSL unitialiazes.
    /// </summary>
    [LibraryImport(DLL_NAME)]
    public static partial ReturnCode ICARACALIB_UnInitOpenssl();

    /// <summary>
    /// Frees memory allocated by this library.
    /// </summary>
    [LibraryImport(DLL_NAME)]
    public static partial int ICARACALIB_Free(nuint ptr);

    /// <summary>
    /// Create a textual dump of a X509 request in *dump (use DORTELOR_Free to clean *dump when done).
    ///
    /// The dump string is a set of lines, each consisting of a keyword,
    /// a list of space-separated arguments, while one-to-one correspondence with the code:
    ///
    /// - "ASN"             : integers declared in the ASN.1 of X509 request specification,
    ///
    /// - "SIG OID"         : the signature's PKI algorithm OID,
    /// - "KEY OID"         : the subject's key's PKI algorithm OID,
    /// - "KEY"             : the subject's key as number pairs separated by space,
    ///   entries are base64 encoded.
    ///
    /// - "ATTRIBUTE BEGIN" : the beginning of an attribute,
    ///   the following fields are defined within attributes:
    ///
    ///   - "ATTR TYPE" : type (OID) of an attribute,
    ///
    ///   - "STRING"    : value of an attribute with a tag = [UTF8 DIRSTRING | PRINTABLE STRING | TELETEX STRING | UNIVERSAL STRING
    ///                                                      | VISIBLE STRING | BMP STRING | IA5 STRING],
    ///   - "NUMBER HEX"           : value of an attribute with a tag = INTEGER,
    ///   - "OBJECT"               : value of an attribute with a tag = OBJECT IDENTIFIER,
    ///   - "BOOLEAN"              : value of an attribute with a tag = BOOLEAN,
    ///   - "GENERALIZED TIME HEX" : value as a hexadecimal number of an attribute with a tag = GENERALIZED TIME,
    ///   - "UTC TIME HEX"         : value as a hexadecimal number of an attribute with a tag = UTC TIME,
    ///
    ///   - "ATTRIBUTE END" : the end of an attribute
    ///
    /// Example of result: DORTELOR_CP_X509Req_GetTxt to see an example of result
    /// </summary>
    /// <param name="pkcs10_pem">[in] Request in PEM or base64 (DER without PEM) format.</param>
    /// <param name="dump">[out] Dump of the request (use DORTELOR_Free to clean *dump when done).</param>
    /// <param name="trace">[out] Printing of the validation (use DORTELOR_Free to clean *trace when done).</param>
    [LibraryImport(DLL_NAME)]
    internal static partial ReturnCode ICARACALIB_ConvertX509Req2Txt([MarshalUsing(typeof(AnsiStringMarshaller))] string pkcs10_pem, ref nint dump, ref nint trace);

    /// <summary>
    /// Create a textual dump of a X509 certificate in *dump (use DORTELOR_Free to clean *dump when done)
    ///
    /// the dump string is a set of lines, each consisting of a keyword,
    /// a list of space-separated arguments, while one-to-one correspondence with the code:
    ///
    /// - "ASN", those are integers described in X509 certificate specification,
    ///
    /// - "SIG OID", the signature's PKI algorithm OID,
    /// - "KEY OID", the subject's key's PKI algorithm OID,
    /// - "KEY", the subject's key as number pairs separated by space,
    ///   entries are base64 encoded.
    ///
    /// - "N_EXTENSIONS", number of extensions declared,
    ///
    /// - "EXTENSION BEGIN" and "SAN END", an extension with start/stop marks
    ///
    ///   the following fields are defined within SAN:
    ///   - "EXT OID"    : the extension tag/oid,
    ///   - "EXT CRITICAL" : the criticality of an extension,
    ///   - "EXT HEX"      : value of an extension to hexa,
    ///   - "EXT ASCII"    : value of an extension to a printable ascii,
    ///   - "EXT DER"      : value of an extension to base64 encoded ASN.1 DER structure,
    ///
    /// - "N_ATTRIBUTES", number of attributes declared,
    ///
    /// - "ATTRIBUTE BEGIN" and "ATTRIBUTE END", attributes with start/stop marks
    ///
    ///   the following fields are defined within attributes:
    ///   - "ATTR TYPE"            : type (OID) of the attribute,
    ///   - "STRING"               : value of the attribute provided as a string,
    ///   - "NUMBER HEX"           : value as a hexadecimal number of an attribute,
    ///   - "OBJECT"               : value as OID of an attribute,
    ///   - "BOOLEAN"              : value of the attribute,
    ///   - "GENERALIZED TIME HEX" : value as a hexadecimal number of an attribute with a tag = GENERALIZED TIME,
    ///   - "UTC TIME HEX"         : value as a hexadecimal number of an attribute with a tag = UTC TIME,
    ///
    /// Example of result: DORTELOR_CP_X509_Cert_GetTxt to see an example of result
    /// </summary>
    /// <param name="cert_pem">[in] Certificate to dump in PEM or base64 (DER without PEM) format.</param>
    /// <param name="dump">[out] Contains a textual dump of the certificate (use DORTELOR_Free to clean *dump when done).</param>
    /// <param name="trace">[out] Printing of the validation (use DORTELOR_Free to clean *trace when done).</param>
    [LibraryImport(DLL_NAME)]
    internal static partial ReturnCode ICARACALIB_ConvertX509Cert2Txt([MarshalUsing(typeof(AnsiStringMarshaller))] string cert_pem, ref nint dump, ref nint trace);

    /// <summary>
    /// Validates format of a request.
    ///
    /// Checks SubjectName and X509v3 extensions of a request.
    /// </summary>
    /// <param name="pkcs10_pem">[in] PEM encoded request.</param>
    /// <param name="check_value">[in] Check subject name or check extensions (depending of the value provided [DORTELOR_CP_X509_CHECK_NAME | DORTELOR_CP_X509_CHECK_EXTENSIONS]).</param>
    /// <param name="policy">[in] TA_TEST (also if NULL), N4.</param>
    /// <param name="billtype">[in] Billing type [OMIVENTO, SMARTCARD, EOPRC, EOPGENERIC, NA].</param>
    /// <param name="type_source">[in] Source of the request [DORTELOR_CP_Source_Request | DORTELOR_CP_Source_RenewalRequest | DORTELOR_CP_Source_Certificate].</param>
    /// <param name="wrongentry">[in,out] Number of the wrong entry, could be NULL.</param>
    /// <param name="trace">[in,out] Trace of issue while validating (use DORTELOR_Free to clean *trace when done).</param>
    [LibraryImport(DLL_NAME)]
    internal static partial ReturnCode ICARACALIB_CP_X509_Check([MarshalUsing(typeof(AnsiStringMarshaller))] string pkcs10_pem, DORTELOR_CP_X509_CHECK check_value, [MarshalUsing(typeof(AnsiStringMarshaller))] string? policy, [MarshalUsing(typeof(AnsiStringMarshaller))] string? billtype, DORTELOR_CP_Source type_source, ref nuint wrongentry, ref nint trace);

    /// <summary>
    /// Print details about found errors checking a request.
    /// </summary>
    /// <param name="pkcs10_pem">[in] Source request.</param>
    /// <param name="check_value">[in] Check subject name or check extensions (depending of the value provided [DORTELOR_CP_X509_CHECK_NAME | DORTELOR_CP_X509_CHECK_EXTENSIONS]).</param>
    /// <param name="wrongentry">[in] Number of wrongentry provided by DORTELOR_CP_X509_Check (pWrongentry parameter).</param>
    /// <param name="entryformat">[in] Format to print entries ([%s %s are the order of the format] example: "Name: \"%s\" Reason: \"%s\"");
    ///   %s place holders' permitted values - Name is substituted with field name, Reason is substituted with field reason;
    ///   the format can be general with "%s" used for placeholders in the following order Name then Reason.</param>
    /// <param name="entryseparator">[in] Separator for errors ["," | ";" or any string].</param>
    /// <param name="errmessage">[out] Contains the error (use DORTELOR_Free to clean *tracewrongentry when done).</param>
    [LibraryImport(DLL_NAME)]
    internal static partial ReturnCode ICARACALIB_CP_X509_PrintErrors([MarshalUsing(typeof(AnsiStringMarshaller))] string pkcs10_pem, DORTELOR_CP_X509_CHECK check_value, nuint wrongentry, [MarshalUsing(typeof(AnsiStringMarshaller))] string entryformat, [MarshalUsing(typeof(AnsiStringMarshaller))] string entryseparator, ref nint errmessage);

    /// <summary>
    /// Verify if the RFC822 syntax rule is respected.
    ///
    /// Checks if the email is a valid RFC822.
    /// </summary>
    /// <param name="rfc822Name">[in] String to check.</param>
    [LibraryImport(DLL_NAME)]
    internal static partial ReturnCode ICARACALIB_CheckEmailSAN([MarshalUsing(typeof(AnsiStringMarshaller))] string? rfc822Name);

    /// <summary>
    /// Extract card number, if exists, from a request.
    /// </summary>
    /// <param name="pkcs10_pem">[in] Request in PEM format.</param>
    /// <param name="card_number">[out] Card number.</param>
    [LibraryImport(DLL_NAME)]
    internal static partial ReturnCode ICARACALIB_GetCardNumberFromSmartCardInfoAttr([MarshalUsing(typeof(AnsiStringMarshaller))] string pkcs10_pem, nint card_number);

    /// <summary>
    /// Extract EOP number if exists.
    /// </summary>
    /// <param name="pkcs10_pem">[in] Request in PEM format.</param>
    /// <param name="card_number">[out] EOP number.</param>
    [LibraryImport(DLL_NAME)]
    internal static partial ReturnCode ICARACALIB_GetNationalIdentificationNumberEOP([MarshalUsing(typeof(AnsiStringMarshaller))] string pkcs10_pem, nint card_number);

    /// <summary>
    /// Get some values of a request.
    /// </summary>
    /// <param name="pkcs10_pem">[in] Request in PEM or base64 (DER without PEM) format.</param>
    /// <param name="keyLength">[out] Length of the public key part of request.</param>
    /// <param name="keyModulusSha1">[out] SHA1 fingerprint of the public key part of request.</param>
    /// <param name="keyAlgorithm">[out] OID of the key about the request.</param>
    /// <param name="signatureAlgorithm">[out] OID of the signature about the request.</param>
    [LibraryImport(DLL_NAME)]
    internal static partial ReturnCode ICARACALIB_X509Req_GetItems([MarshalUsing(typeof(AnsiStringMarshaller))] string pkcs10_pem, ref int keyLength, ref nint keyModulusSha1, ref nint keyAlgorithm, ref nint signatureAlgorithm);
}

/// <summary>
/// Source of the Request for validation.
/// </summary>
public enum DORTELOR_CP_Source
{
    /// <summary>
    /// The certificate signing request for the new certificate.
    /// </summary>
    DORTELOR_CP_Source_Request = 1,

    /// <summary>
    /// The certificate signing request to  renew a certificate.
    /// </summary>
    DORTELOR_CP_Source_RenewalRequest = 2,

    /// <summary>
    /// The (unknown at the time) istance of the certificate requested.
    /// </summary>
    DORTELOR_CP_Source_Certificate = 4
}

/// <summary>
/// DORTELOR_CP_X509_Check function's modes.
/// </summary>
public enum DORTELOR_CP_X509_CHECK
{
    /// <summary>
    /// Passed to the native check as its integer value. 0 selects the subject name check and must
    /// keep matching the native numbering.
    /// </summary>
    DORTELOR_CP_X509_CHECK_NAME = 0,
    /// <summary>
    /// Value 1 selects the extensions check.
    /// </summary>
    DORTELOR_CP_X509_CHECK_EXTENSIONS,
}
