/*
 * Exposes the current authentication state and raises an event when the login session changes.
 */
namespace ZALBERIO.Abstractions.Services.Security;

public interface IAuthenticationStateProvider
{
    AuthenticationState GetAuthenticationState();
    event EventHandler LoginSessionChanged;
}
