/*
 * Extends the library storage connector so that its server URL follows the Storage entry of
 * UrlOptions and its authenticated data follows RA option changes and login-session changes. The
 * constructor applies the current values once, then subscribes to both option monitors and the
 * session event. Each update goes through SetAuthenticatedData. Callers must call Dispose to
 * remove these subscriptions.
 */
using ZALBERIO.Abstractions.Services.CA;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;

namespace ZALBERIO.Core.Services.CA;

/// <summary>
/// Implementation of StorageConnector protocol.
/// </summary>
public class StorageConnector : RAConnection.StorageConnector, IStorageConnector
{
    /// <summary>
    /// Queried each time authentication data is re-applied, never cached locally.
    /// </summary>
    private readonly ZALBERIO.Abstractions.Services.Security.IAuthenticationStateProvider _authStateProvider;
    private readonly IOptionsMonitor<ZALBERIO.Abstractions.Models.Configuration.UrlOptions> _urlOptions;
    private readonly IOptionsMonitor<ZALBERIO.Abstractions.Models.Security.RaOptions> _raOptions;
    private readonly ValleTra.Abstractions.Localization.IStringLocalizer _stringLocalizer;

    /// <summary>
    /// Guards Dispose(bool) so listeners are released only once.
    /// </summary>
    private bool _disposedValue;
    private readonly IDisposable _urlOptionsListenerDisposable;
    private readonly IDisposable _raOptionsListenerDisposable;

    /// <summary>
    /// Create a new instance of the <see cref="StorageConnector"/> class.
    /// </summary>
    public StorageConnector(
        HttpClient httpClient,
        ILoggerFactory loggerFactory,
        ZALBERIO.Abstractions.Services.Security.IAuthenticationStateProvider authStateProvider,
        IOptionsMonitor<ZALBERIO.Abstractions.Models.Configuration.UrlOptions> urlOptions,
        IOptionsMonitor<ZALBERIO.Abstractions.Models.Security.RaOptions> raOptions,
        ValleTra.Abstractions.Localization.IStringLocalizer stringLocalizer)
        : base(loggerFactory ?? NullLoggerFactory.Instance, "ZALBERIO", httpClient)
    {
        _authStateProvider = authStateProvider;
        _urlOptions = urlOptions;
        _raOptions = raOptions;
        _stringLocalizer = stringLocalizer;

        // Initial value; later Storage changes arrive through the listener below.
        ServerUrl = _urlOptions.CurrentValue.Storage;

        // Only the Storage entry of UrlOptions affects this connector.
        _urlOptionsListenerDisposable = _urlOptions.OnChange(o => { ServerUrl = o.Storage; });
        _raOptionsListenerDisposable = _raOptions.OnChange(o => {
            this.SetAuthenticatedData(
            _authStateProvider.GetAuthenticationState(),
            o);
        });  // set authentication data on change of options
        // Subscribing here keeps the provider pointing at this instance until Dispose removes the
        // handler.
        _authStateProvider.LoginSessionChanged += LoginSessionChanged;
        // Applies the current login state and RA options once at construction.
        this.SetAuthenticatedData(_authStateProvider.GetAuthenticationState(), _raOptions.CurrentValue);
    }

    /// <summary>
    /// Re-applies with the monitor's current RA options whenever the login session changes.
    /// </summary>
    private void LoginSessionChanged(object sender, EventArgs e) {
        this.SetAuthenticatedData(
        _authStateProvider.GetAuthenticationState(),
        _raOptions.CurrentValue);
    }

    /// <summary>
    /// Read on every access from the localizer's culture; assigning it always throws.
    /// </summary>
    public override RAConnection.AnswerFormatLanguages AnswerLanguage
    {
        get { return ConnectorExtensions.GetLanguage(_stringLocalizer); }
        set { throw new NotSupportedException("Setting AnswerLanguage directly is not supported, use StringLocalizer.CurrentCulture instead!"); }
    }

    /// <summary>
    /// Only the disposing path unhooks the listeners and the event handler; both paths set the
    /// flag.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!_disposedValue)
        {
            if (disposing)
            {
                // Dispose listeners
                _urlOptionsListenerDisposable?.Dispose();
                _raOptionsListenerDisposable?.Dispose();
                // Without this the auth provider would keep this connector alive and keep invoking
                // it after disposal.
                _authStateProvider.LoginSessionChanged -= LoginSessionChanged;
            }

            _disposedValue = true;
        }
    }

    /// <summary>
    /// Dispose the current object instance.
    /// </summary>
    public void Dispose()
    {
        Dispose(disposing: true);
        System.GC.SuppressFinalize(this);
    }
}
