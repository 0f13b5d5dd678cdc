/*
 * Signs byte data as detached CAdES or PAdES signatures through the external Signer type and then
 * adds a timestamp from a TSA service. InitDocumentSignerAsync must complete first. It builds TSA
 * credentials from options, decrypting the stored password, picks a license file and verification
 * environment from the app environment, and constructs the Signer. Only after that is
 * _isInitialized set. Both sign methods run on the thread pool, so null or empty input and a
 * missing initialization surface as faults of the returned task.
 */
using AdvDortelorSigner2NET;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Services.DocumentSigning;
using ZALBERIO.Guard;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace ZALBERIO.Models.DocumentSigning;

public class DocumentSigner(
    ILogger<DocumentSigner> logger,
    IOptionsMonitor<AppOptions> appOptions,
    IOptionsMonitor<DocumentSignerOptions> documentSignerOptions,
    IFileProvider fileProvider) : IDocumentSigner
{
    private readonly ILogger<DocumentSigner> _logger = logger;
    private readonly IOptionsMonitor<AppOptions> _appOptions = appOptions;
    private readonly IOptionsMonitor<DocumentSignerOptions> _documentSignerOptions = documentSignerOptions;
    private readonly IFileProvider _fileProvider = fileProvider;

    private TsaOptions? _tsaOptions;
    private Signer? _signer;
    /// <summary>
    /// Set as the last step of initialization, so a failure at any earlier step leaves both sign
    /// methods throwing.
    /// </summary>
    private bool _isInitialized;

    /// <inheritdoc />
    public Task<byte[]> SignCadesBBAndAddTimestampAsync(byte[] dataToSign, X509Certificate2 signingCertificate)
    {
        return Task.Run(() =>
        {
            // A byte[] binds to the IEnumerable<T> overload, so null or an empty array throws
            // ArgumentNullException.
            ThrowHelper.ThrowIfNullOrEmpty(dataToSign);
            ThrowHelper.ThrowIfFalse(_isInitialized, "IDocumentSigner is not initialized");

            _logger.LogDebug("Calling AdvDortelorSigner2NET.Signer.SignCadesDetachedBB() to sign the data...");
            var signedB64 = _signer!.SignCadesDetachedBB(dataToSign, signingCertificate);

            _logger.LogDebug("Calling AdvDortelorSigner2NET.Signer.AddTimeStampToCadesDetachedBB() to add a timestamp...");
            // The detached CAdES timestamp call also takes the original data, because a detached
            // signature does not contain it.
            var timestampedSignedB64 = _signer!.AddTimeStampToCadesDetachedBB(signedB64, dataToSign, _tsaOptions!);

            _logger.LogDebug("Successfully signed and timestamped the CAdES-BB data. Returning...");
            return timestampedSignedB64;
        });
    }

    /// <inheritdoc />
    public Task<byte[]> SignPadesBBAndAddTimestampAsync(byte[] dataToSign, X509Certificate2 signingCertificate)
    {
        return Task.Run(() =>
        {
            ThrowHelper.ThrowIfNullOrEmpty(dataToSign);
            ThrowHelper.ThrowIfFalse(_isInitialized, "IDocumentSigner is not initialized");

            _logger.LogDebug("Calling AdvDortelorSigner2NET.Signer.SignPDFPadesBB() to sign the data...");
            var signedB64 = _signer!.SignPDFPadesBB(dataToSign, signingCertificate);

            _logger.LogDebug("Calling AdvDortelorSigner2NET.Signer.AddTimeStampToPDFPadesBB() to add a timestamp...");
            // The PAdES call needs no separate data, since the signature lives inside the PDF
            // bytes it receives.
            var timestampedSignedB64 = _signer!.AddTimeStampToPDFPadesBB(signedB64, _tsaOptions!);

            _logger.LogDebug("Successfully signed and timestamped the PAdES-BB data. Returning...");
            return timestampedSignedB64;
        });
    }

    /// <inheritdoc />
    public async Task InitDocumentSignerAsync()
    {
        byte[] licenseFile;
        LicenseVerifyEnvironment environment;

        _logger.LogDebug("Decrypting the TSA password...");
        // User name and URL must be non-blank. The password is checked only by the decryption that
        // follows.
        if (string.IsNullOrWhiteSpace(_documentSignerOptions.CurrentValue.AuthUserName)
            || string.IsNullOrWhiteSpace(_documentSignerOptions.CurrentValue.TsaServiceURL))
        {
            _logger.LogError("TSA config settings are not available. Cannot initialize the document signer!");
            throw new InvalidDataException("TSA config settings are not available. Cannot initialize the document signer!");
        }

        var authPassword = DecryptTsaPassword(_documentSignerOptions);
        // _tsaOptions is replaced before the Signer is built, so if license reading or
        // construction fails, the new TSA settings remain while the old initialization state is
        // kept.
        _tsaOptions = new TsaOptions(_documentSignerOptions.CurrentValue.AuthUserName,
                                    authPassword,
                                    _documentSignerOptions.CurrentValue.TsaServiceURL);

        // Develop and FutureProduction share the test license but use DEVTEST and PRETEST
        // respectively. Any other value gets the production license and environment.
        switch (_appOptions.CurrentValue.Environment)
        {
            case AppEnvironment.Develop:
                licenseFile = _fileProvider.ReadFile(KnownDataFile.AdvDortelorSigner2LicenseTest);
                environment = LicenseVerifyEnvironment.DEVTEST;
                break;
            case AppEnvironment.FutureProduction:
                licenseFile = _fileProvider.ReadFile(KnownDataFile.AdvDortelorSigner2LicenseTest);
                environment = LicenseVerifyEnvironment.PRETEST;
                break;
            default:
                licenseFile = _fileProvider.ReadFile(KnownDataFile.AdvDortelorSigner2LicenseProd);
                environment = LicenseVerifyEnvironment.PRODUCTION;
                break;
        }

        _logger.LogDebug("Calling the {SignerClassName} constructor in the {Environment} environment...", nameof(Signer), environment);
        // The constructor runs on the thread pool, keeping the caller's thread free while the
        // Signer is built.
        _signer = await Task.Run(() => new Signer(licenseFile, environment));
        _isInitialized = true;
    }



    /// <summary>
    /// Turns the Base64 AuthPassword into plain text. A 16-byte key is derived with PBKDF2 (SHA-1,
    /// 1000 iterations) from two fixed UTF-8 byte arrays. AES-128 then decrypts each block
    /// independently, PKCS7 padding is removed, and the UTF-8 result is trimmed.
    /// </summary>
    private string DecryptTsaPassword(IOptionsMonitor<DocumentSignerOptions> documentSignerOptions)
    {
        byte[] KeySalt = Encoding.UTF8.GetBytes("<TSA_KEY_PASSWORD>");
        byte[] IVSalt = Encoding.UTF8.GetBytes("<TSA_KEY_SALT>");

        try
        {
            using var deriveBytes = new Rfc2898DeriveBytes(KeySalt, IVSalt, 1000, HashAlgorithmName.SHA1);
            var key = deriveBytes.GetBytes(16);

            using var aes = Aes.Create();

            aes.Mode = CipherMode.ECB;
            aes.KeySize = 128;
            aes.Key = key;


            string authPasswordEncInBase64 = documentSignerOptions.CurrentValue.AuthPassword;
            var decBuffer = aes.DecryptEcb(Convert.FromBase64String(authPasswordEncInBase64), PaddingMode.PKCS7);
            // Trim drops surrounding whitespace, such as a trailing newline stored with the
            // password.
            return Encoding.UTF8.GetString(decBuffer).Trim();
        }
        catch (Exception exc)
        {
            // The failure is logged and rethrown, so InitDocumentSignerAsync stops before
            // _tsaOptions is assigned.
            _logger.LogError(exc, "Failed to decrypt the auth password.");
            throw;
        }
    }
}
