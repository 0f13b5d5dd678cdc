/*
 * Adapts the RAConnection IdP connector by keeping its server URL, authenticated data and answer
 * language in step with configuration, login state and the localizer's culture. The constructor
 * seeds ServerUrl from UrlOptions.IdP and applies the current authentication state. After that,
 * options-change listeners and the LoginSessionChanged event reapply these values. Dispose removes
 * all three subscriptions.
 */
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.CA;
using ValleTra.Abstractions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using RAConnection;

namespace ZALBERIO.Core.Services.CA;

public class IdPConnector : RAConnection.IdpConnector, IIdpConnector, IDisposable
{
    private readonly Abstractions.Services.Security.IAuthenticationStateProvider _authStateProvider;
    private readonly IOptionsMonitor<UrlOptions> _urlOptions;
    private readonly IOptionsMonitor<RaOptions> _raOptions;
    private readonly IStringLocalizer _stringLocalizer;
    private readonly IDisposable _urlOptionsListenerDisposable;
    private readonly IDisposable _raOptionsListenerDisposable;
    private bool _disposedValue;

    public IdPConnector(
        ILoggerFactory loggerFactory,
        HttpClient httpClient,
        Abstractions.Services.Security.IAuthenticationStateProvider authStateProvider,
        IOptionsMonitor<UrlOptions> urlOptions,
        IOptionsMonitor<RaOptions> raOptions,
        IStringLocalizer stringLocalizer
    ) : base(loggerFactory, httpClient, "TALNEVO")
    {
        _authStateProvider = authStateProvider;
        _urlOptions = urlOptions;
        _raOptions = raOptions;
        _stringLocalizer = stringLocalizer;

        // The URL is set before subscribing, so requests made before any options change already
        // target the configured IdP.
        base.ServerUrl = _urlOptions.CurrentValue.IdP;
        _urlOptionsListenerDisposable = _urlOptions.OnChange(o =>
        {
            base.ServerUrl = o.IdP;
        });

        _raOptionsListenerDisposable = _raOptions.OnChange(o =>
        {
            // Combines the changed RaOptions passed to the callback with whatever authentication
            // state is current at that moment.
            this.SetAuthenticatedData(_authStateProvider.GetAuthenticationState(), o);
        });

        // The provider's event holds a reference to this instance until Dispose detaches the
        // handler.
        _authStateProvider.LoginSessionChanged += LoginSessionChanged;
        // Applies the login state that exists at construction, since the event only reports later
        // changes.
        this.SetAuthenticatedData(_authStateProvider.GetAuthenticationState(), _raOptions.CurrentValue);
    }

    private void LoginSessionChanged(object? sender, EventArgs e)
    {
        this.SetAuthenticatedData(_authStateProvider.GetAuthenticationState(), _raOptions.CurrentValue);
    }

    public override AnswerFormatLanguages AnswerLanguage
    {
        get => _stringLocalizer.GetLanguage();
        // The language is derived from the localizer on every read, so direct assignment is
        // rejected.
        set => throw new NotSupportedException("Setting AnswerLanguage directly is not supported, use StringLocalizer.CurrentCulture instead!");
    }

    protected virtual void Dispose(bool disposing)
    {
        // _disposedValue turns repeated Dispose calls into no-ops.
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
