using ZALBERIO.Abstractions.Services.Security;

namespace ZALBERIO.Core.Services.Security;

/// <summary>
/// This provider provides the callback to be invoked to get the authentication state.
/// </summary>
public sealed class CallbackAuthenticationStateProvider : IAuthenticationStateProvider
{
    private Func<AuthenticationState>? _callback;
    /// <inheritdoc />
    public event EventHandler? LoginSessionChanged;

    /// <inheritdoc />
    public AuthenticationState GetAuthenticationState()
    {
        // Until a callback is provided, the state is NotAuthenticated.
        return _callback?.Invoke() ?? AuthenticationState.NotAuthenticated;
    }

    /// <summary>
    /// Only one callback is kept, and a later call replaces the earlier one.
    /// </summary>
    internal void ProvideCallback(Func<AuthenticationState> cb)
    {
        _callback = cb;
    }

    internal void SessionChanged()
    {
        LoginSessionChanged?.Invoke(this, EventArgs.Empty);
    }
}
