/*
 * Connects to the BICA service and keeps the base connector in line with the application's current
 * state. The server URL comes from UrlOptions, and authentication data comes from the
 * authentication state provider combined with RaOptions. Both are applied once at construction and
 * reapplied when the options change or the login session changes. The answer language follows the
 * string localizer. Disposal removes the option listeners and the session-change handler.
 */
using System;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Security;
using ValleTra.Abstractions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using RAConnection;
using RAConnection.Abstraction.Cache;

namespace ZALBERIO.Core.Services.CA;

public class BicaConnector : RAConnection.BicaConnector, IBicaConnector
{
    private readonly IAuthenticationStateProvider _authStateProvider;

    private readonly IOptionsMonitor<UrlOptions> _urlOptions;

    private readonly IOptionsMonitor<RaOptions> _raOptions;

    private readonly IStringLocalizer _stringLocalizer;

    /// <summary>
    /// Set on the first Dispose call so that later calls do nothing.
    /// </summary>
    private bool _disposedValue;

    /// <summary>
    /// Tokens returned by OnChange; disposing them stops the option-change callbacks.
    /// </summary>
    private readonly IDisposable? _urlOptionsListenerDisposable;
    private readonly IDisposable? _raOptionsListenerDisposable;

    public BicaConnector(
        HttpClient httpClient,
        ILoggerFactory loggerFactory,
        IAuthenticationStateProvider authStateProvider,
        IOptionsMonitor<UrlOptions> urlOptions,
        IOptionsMonitor<RaOptions> raOptions,
        IStringLocalizer stringLocalizer,
        IPkcs7Cache pkcs7Cache
    )
        : base(loggerFactory, "ZALBERIO", httpClient, pkcs7Cache)
    {
        _authStateProvider = authStateProvider;
        _urlOptions = urlOptions;
        _raOptions = raOptions;
        _stringLocalizer = stringLocalizer;

        // The initial value is assigned explicitly because OnChange only fires on later changes.
        ServerUrl = _urlOptions.CurrentValue.Bica;
        _urlOptionsListenerDisposable = _urlOptions.OnChange(o => ServerUrl = o.Bica);
        // When RA options change, the current authentication state is read again and paired with
        // the new options, so the data never mixes old options with a new session.
        _raOptionsListenerDisposable = _raOptions.OnChange(o => this.SetAuthenticatedData(_authStateProvider.GetAuthenticationState(), o));

        // The handler is subscribed before the initial call below, so a session change after that
        // call is still picked up.
        _authStateProvider.LoginSessionChanged += LoginSessionChanged;
        this.SetAuthenticatedData(_authStateProvider.GetAuthenticationState(), _raOptions.CurrentValue);
    }

    private void LoginSessionChanged(object? sender, EventArgs e)
    {
        this.SetAuthenticatedData(_authStateProvider.GetAuthenticationState(), _raOptions.CurrentValue);
    }

    public override AnswerFormatLanguages AnswerLanguage
    {
        // Read from the localizer on every access, so it always follows the current culture.
        get => _stringLocalizer.GetLanguage();
        set => throw new NotSupportedException(
            "Setting AnswerLanguage directly is not supported, use StringLocalizer.CurrentCulture instead!");
    }

    public Task<RAConnection.BICA.GetQSCD.QscdObject> GetQscdIdAsync(string pkcs10)
    {
        // The QSCD id is read from the URL options at call time, so configuration changes apply to
        // the next request.
        return GetQscdIdAsync(pkcs10, _urlOptions.CurrentValue.BicaQscdId);
    }

    /// <summary>
    /// With disposing false, only the flag is set and the managed subscriptions are left alone.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!_disposedValue)
        {
            if (disposing)
            {
                _urlOptionsListenerDisposable?.Dispose();
                _raOptionsListenerDisposable?.Dispose();
                // Unsubscribing stops the provider from calling into, and keeping a reference to,
                // a disposed connector.
                _authStateProvider.LoginSessionChanged -= LoginSessionChanged;
            }

            _disposedValue = true;
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}
