/*
 * Adapts the CaConnector to this application. The request-id, certificate and
 * provisioning-certificate caches are handed to the base class, and "ZALBERIO" is passed as its
 * name argument. ServerUrl starts from UrlOptions.Qica and follows later changes to it.
 * Authenticated data is applied at construction and again whenever RaOptions change or the login
 * session changes. Dispose unsubscribes all three listeners.
 */
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.CA;
using ValleTra.Abstractions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using RAConnection;
using RAConnection.Abstraction.Cache;

namespace ZALBERIO.Core.Services.CA;

public class QicaConnector : CaConnector, IQicaConnector, IDisposable
{
    private readonly Abstractions.Services.Security.IAuthenticationStateProvider _authStateProvider;
    private readonly IOptionsMonitor<UrlOptions> _urlOptions;
    private readonly IOptionsMonitor<RaOptions> _raOptions;
    private readonly IStringLocalizer _stringLocalizer;
    private bool _disposedValue;
    private readonly IDisposable _urlOptionsListenerDisposable;
    private readonly IDisposable _raOptionsListenerDisposable;

    public QicaConnector(
        HttpClient httpClient,
        ILoggerFactory loggerFactory,
        IGetReqIdCache getReqIdCache,
        IGetCertCache getCertCache,
        IGetProvCertCache getProvCertCache,
        Abstractions.Services.Security.IAuthenticationStateProvider authStateProvider,
        IOptionsMonitor<UrlOptions> urlOptions,
        IOptionsMonitor<RaOptions> raOptions,
        IStringLocalizer stringLocalizer
    ) : base(httpClient, loggerFactory, "ZALBERIO", getReqIdCache, getCertCache, getProvCertCache)
    {
        _authStateProvider = authStateProvider;
        _urlOptions = urlOptions;
        _raOptions = raOptions;
        _stringLocalizer = stringLocalizer;
        // Set before the listeners are registered, so the connector has a target URL from the
        // start.
        base.ServerUrl = urlOptions.CurrentValue.Qica;

        _urlOptionsListenerDisposable = _urlOptions.OnChange(o =>
        {
            base.ServerUrl = o.Qica;
        });

        _raOptionsListenerDisposable = _raOptions.OnChange(o =>
        {
            // Uses the changed RaOptions from the callback together with the authentication state
            // current at that moment.
            this.SetAuthenticatedData(_authStateProvider.GetAuthenticationState(), o);
        });

        // Subscribing keeps this instance reachable from the authentication provider until Dispose
        // removes the handler.
        _authStateProvider.LoginSessionChanged += LoginSessionChanged;
        // Applies the current login, because LoginSessionChanged only reports later changes.
        this.SetAuthenticatedData(_authStateProvider.GetAuthenticationState(), _raOptions.CurrentValue);
    }

    private void LoginSessionChanged(object? sender, EventArgs e)
    {
        this.SetAuthenticatedData(_authStateProvider.GetAuthenticationState(), _raOptions.CurrentValue);
    }

    public override AnswerFormatLanguages AnswerLanguage
    {
        get => _stringLocalizer.GetLanguage();
        // The answer language always mirrors the localizer, so setting it throws.
        set => throw new NotSupportedException("Setting AnswerLanguage directly is not supported, use StringLocalizer.CurrentCulture instead!");
    }

    protected virtual void Dispose(bool disposing)
    {
        // The flag makes a second Dispose call do nothing.
        if (!_disposedValue)
        {
            if (disposing)
            {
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
        GC.SuppressFinalize(this);
    }
}
