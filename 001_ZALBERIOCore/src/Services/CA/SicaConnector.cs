/*
 * Connects to a SICA certification server for email one-time-password verification and keeps its
 * target address and authenticated data in step with live configuration and the login session. The
 * constructor reads the current URL and RA options, then subscribes to their change notifications
 * and to the login-session event, so later changes re-apply through SetAuthenticatedData.
 * SendEmailVerificationRequestAsync sends an "otp4ev"/"create" request through the base class's
 * cached send path. CheckEmailVerificationStatusAsync posts plain XML to a separate Otp4ev URL
 * instead. Callers must call Dispose to remove these subscriptions.
 */
using RAConnection;
using RAConnection.Common;
using RAConnection.Common.Builders;
using System.Collections.Immutable;
using System.Xml.Serialization;

using ZALBERIO.Abstractions.Services.CA;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using RAConnection.Abstraction.Cache;
using RAConnection.Abstraction.Models;

namespace ZALBERIO.Core.Services.CA;

/// <summary>
/// Implementation of SICA protocol.
/// </summary>
public class SicaConnector : CaConnector, ZALBERIO.Abstractions.Services.CA.ISicaConnector
{
    /// <summary>
    /// Read again whenever authentication data is re-applied, so each call sees the current login
    /// state rather than a snapshot.
    /// </summary>
    private readonly ZALBERIO.Abstractions.Services.Security.IAuthenticationStateProvider _authStateProvider;
    private readonly IOptionsMonitor<ZALBERIO.Abstractions.Models.Configuration.UrlOptions> _urlOptions;
    private readonly IOptionsMonitor<ZALBERIO.Abstractions.Models.Security.RaOptions> _raOptions;
    private readonly ValleTra.Abstractions.Localization.IStringLocalizer _stringLocalizer;
    /// <summary>
    /// Backs the cache callbacks in SendEmailVerificationRequestAsync, keyed per server host, email
    /// and common name.
    /// </summary>
    private readonly RAConnection.Abstraction.Cache.IPkcs7Cache _pkcs7Cache;

    /// <summary>
    /// Set once by Dispose(bool), so a second Dispose call does nothing.
    /// </summary>
    private bool _disposedValue;
    /// <summary>
    /// Tokens returned by OnChange; disposing them stops the monitors from calling back into this
    /// instance.
    /// </summary>
    private readonly IDisposable _urlOptionsListenerDisposable;
    private readonly IDisposable _raOptionsListenerDisposable;

    private readonly ILogger<SicaConnector> _logger;

    // It is consumer/caller responsibility to ensure that the connector is properly disposed
    // by calling Dispose when it is no longer needed (for example in the ViewModel Dispose method).
    /// <summary>
    /// Create a new instance of the <see cref="SicaConnector"/> class.
    /// </summary>
    public SicaConnector(
        HttpClient httpClient,
        ILoggerFactory loggerFactory,
        IGetReqIdCache getReqIdCache,
        IGetCertCache getCertCache,
        IGetProvCertCache getProvCertCache,
        ZALBERIO.Abstractions.Services.Security.IAuthenticationStateProvider authStateProvider,
        IOptionsMonitor<ZALBERIO.Abstractions.Models.Configuration.UrlOptions> urlOptions,
        IOptionsMonitor<ZALBERIO.Abstractions.Models.Security.RaOptions> raOptions,
        ValleTra.Abstractions.Localization.IStringLocalizer stringLocalizer,
        RAConnection.Abstraction.Cache.IPkcs7Cache pkcs7Cache)
        : base(httpClient, loggerFactory, "ZALBERIO", getReqIdCache, getCertCache, getProvCertCache)
    {
        _authStateProvider = authStateProvider;
        _urlOptions = urlOptions;
        _raOptions = raOptions;
        _stringLocalizer = stringLocalizer;
        _pkcs7Cache = pkcs7Cache;

        // Seeds ServerUrl before any change notification arrives, because OnChange fires only on
        // later changes.
        ServerUrl = _urlOptions.CurrentValue.Sica;

        _logger = (loggerFactory ?? NullLoggerFactory.Instance).CreateLogger<SicaConnector>();

        // Only the Sica entry of UrlOptions moves ServerUrl; the Otp4ev entry is read fresh in
        // CheckEmailVerificationStatusAsync.
        _urlOptionsListenerDisposable = _urlOptions.OnChange(o => { ServerUrl = o.Sica; });
        // Passes the new options object o, not _raOptions.CurrentValue, so the handler uses the
        // values that raised the event.
        _raOptionsListenerDisposable = _raOptions.OnChange(o => {
            this.SetAuthenticatedData(
            _authStateProvider.GetAuthenticationState(),
            o);
        });  // set authentication data on change of options
        _authStateProvider.LoginSessionChanged += LoginSessionChanged;
        // Applies the current state once at construction so the connector is usable before any
        // event fires.
        this.SetAuthenticatedData(_authStateProvider.GetAuthenticationState(), _raOptions.CurrentValue);
    }

    /// <summary>
    /// Reuses the same re-application path as the RA options listener, with the monitor's current
    /// RA options.
    /// </summary>
    private void LoginSessionChanged(object sender, EventArgs e) 
    {
        this.SetAuthenticatedData(
            _authStateProvider.GetAuthenticationState(),
            _raOptions.CurrentValue);
    }

    /// <summary>
    /// Derived on every read from the localizer's culture, so a culture change takes effect without
    /// touching the connector.
    /// </summary>
    public override AnswerFormatLanguages AnswerLanguage
    {
        get { return ConnectorExtensions.GetLanguage(_stringLocalizer); }
        // Always throws, so any base-class or caller code that assigns AnswerLanguage fails at
        // runtime.
        set { throw new NotSupportedException("Setting AnswerLanguage directly is not supported, use StringLocalizer.CurrentCulture instead!"); }
    }

    public async Task SendEmailVerificationRequestAsync(
        string email,
        string commonName)
    {
        ZALBERIO.Guard.ThrowHelper.ThrowIfNull(email, nameof(email));
        ZALBERIO.Guard.ThrowHelper.ThrowIfNull(commonName, nameof(commonName));

        // Both checks run before any request is built, so a failed check sends nothing to the
        // server.
        CheckOperatorSignerAndRaCode(); //check operator status
        CheckServerUrl(); //check server url

        _logger.LogInformation("Creating OTP request for {email} with common name {commonName}", email, commonName);

        // The builder needs client, type and answer format, but two of them are cleared right
        // after Build.
        var header = new HeaderBuilder()
            .SetClient(ClientName)
            .SetSubtype(HeaderObject.CASubTypes.Info)
            .SetType("1", "otp4ev")
            .SetAnswerFormat(AnswerLanguage.ToString())
            .Build();

        // Don't generate ClientSpecific parameters for this calls
        header.AnswerFormat = null;
        // Setting these to null after Build keeps the client-specific header values out of the
        // serialized request.
        header.Client = null;

        // Overrides the Info subtype set through the builder; the order matters because Build
        // copies the builder value first.
        header.SubType = "create";
        var body = new ZALBERIO.Abstractions.Models.EmailVerification.CreateOtpRequest(email, new ZALBERIO.Abstractions.Models.EmailVerification.CreateOtpRequest.OtpSubject(commonName), AnswerLanguage);

        var request = new RequestBuilder<HeaderObject, ZALBERIO.Abstractions.Models.EmailVerification.CreateOtpRequest>()
            .SetBody(body)
            .SetHeader(header)
            .SetProductName("Certification Authority")
            .SetProductVersion("9.23.0")
            .Build();

        // For example, host "sica-host", email E and common name "CN1" give "OTP_sica-host_E_CN1".
        // new Uri throws if ServerUrl is not an absolute URI.
        string cacheKey = $"OTP_{new Uri(ServerUrl).Host}_{email}_{commonName}";
        // The callbacks route cached data through _pkcs7Cache under cacheKey; when and how often
        // each runs is decided by SendWithCacheCallbacks.
        byte[] data = await SendWithCacheCallbacks<Request<HeaderObject, ZALBERIO.Abstractions.Models.EmailVerification.CreateOtpRequest>>(
            request,
            true,
            getDataCallback: () =>
            {
                // Returns a completed task either way, giving null on a cache miss so the caller
                // can tell hit from miss.
                return _pkcs7Cache.TryGet(cacheKey, out byte[]? pkcs7)
                ? Task.FromResult(pkcs7)
                : Task.FromResult((byte[]?)null);
            },
            putDataCallback: async (data) => { await _pkcs7Cache.AddAsync(cacheKey, data); },
            overwrite: true);

        // The returned bytes are decoded as UTF-8 text before parsing.
        string text = System.Text.Encoding.UTF8.GetString(data);
        ParseResponse(text);
    }

    public async Task<ZALBERIO.Abstractions.Models.EmailVerification.IsCheckedResponse> CheckEmailVerificationStatusAsync(
        string email,
        string commonName)
    {
        ZALBERIO.Guard.ThrowHelper.ThrowIfNull(email, nameof(email));
        ZALBERIO.Guard.ThrowHelper.ThrowIfNull(commonName, nameof(commonName));

        CheckOperatorSignerAndRaCode(); //check operator status
        CheckServerUrl(); //check server url

        _logger.LogInformation("Checking OTP status for {email} with common name {commonName}", email, commonName);

        var header = new HeaderBuilder()
            .SetClient(ClientName)
            .SetSubtype(HeaderObject.CASubTypes.Info)
            .SetType("1", "otp4ev")
            .SetAnswerFormat(AnswerLanguage.ToString())
            .Build();

        // Don't generate ClientSpecific parameters for this calls
        header.AnswerFormat = null;
        header.Client = null;

        header.SubType = "is_checked";
        var body = new ZALBERIO.Abstractions.Models.EmailVerification.IsCheckedRequest(email, new ZALBERIO.Abstractions.Models.EmailVerification.IsCheckedRequest.OtpSubject(commonName));

        var request = new RequestBuilder<HeaderObject, ZALBERIO.Abstractions.Models.EmailVerification.IsCheckedRequest>()
            .SetBody(body)
            .SetHeader(header)
            .SetProductName("Certification Authority")
            .SetProductVersion("9.23.0")
            .Build();

        // Posted to the Otp4ev URL from the current options, not to ServerUrl, and without the
        // pkcs7 cache path.
        var caUrl = new Uri(_urlOptions.CurrentValue.Otp4ev);

        // manually post request - due empty TaskID, we don't need to transform request into pkcs7 format
        string requestContent = request.SerializeToXmlString();
        _logger.LogInformation("Sending OTP status check request to {url}", caUrl);
        _logger.LogDebug("Request: {req}", requestContent);

        // The using declaration disposes the response when the method returns, after its body has
        // been read.
        using var rsp = await _httpClient.PostAsync(caUrl, new StringContent(requestContent, System.Text.Encoding.UTF8));

        _logger.LogInformation("Received OTP status check response");
        string responseContent = await rsp.Content.ReadAsStringAsync();
        _logger.LogDebug("Response: {Response}", responseContent);

        // The response body is read as a string and handed to ParseResponse<T>.
        return ParseResponse<ZALBERIO.Abstractions.Models.EmailVerification.IsCheckedResponse>(responseContent);
    }

    /// <summary>
    /// With disposing false nothing is unhooked; only the flag is set.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!_disposedValue)
        {
            if (disposing)
            {
                // Removing both listeners and the event handler lets the options monitors and the
                // auth provider drop their references to this connector.
                _urlOptionsListenerDisposable?.Dispose();
                _raOptionsListenerDisposable?.Dispose();
                _authStateProvider.LoginSessionChanged -= LoginSessionChanged;
            }

            _disposedValue = true;
        }
    }

    public void Dispose()
    {
        // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
        Dispose(disposing: true);
        // Tells the garbage collector not to run a finalizer for this instance once disposal is
        // done.
        GC.SuppressFinalize(this);
    }
}

/// <summary>
/// Serializes a request into an XML string wrapped in RequestRoot&lt;T&gt;, without namespace
/// declarations.
/// </summary>
static class XmlExtensions
    {
        public static string SerializeToXmlString<T>(this T data)
        {
            // The wrapper supplies the XML root element; data becomes its Request member.
            var requestRoot = new RequestRoot<T> { Request = data };

            using var stream = new MemoryStream();

            using (var writer = new StreamWriter(stream, System.Text.Encoding.UTF8))
            {
                var xmlSerializer = new XmlSerializer(typeof(RequestRoot<T>));
                // A namespace set holding only the empty qualified name keeps XmlSerializer from
                // adding the default xsi and xsd prefixes to the root element.
                var emptyNamepsaces = new XmlSerializerNamespaces([System.Xml.XmlQualifiedName.Empty]);

                xmlSerializer.Serialize(writer, requestRoot, emptyNamepsaces);

                // Rewinds the shared stream so the reader starts at the first byte the writer
                // produced.
                stream.Position = 0;

                using var reader = new StreamReader(stream);
                // The writer was built with UTF-8 encoding, so the stream may start with a
                // byte-order mark; StreamReader detects it by default.
                return reader.ReadToEnd();
            }
        }
    }
