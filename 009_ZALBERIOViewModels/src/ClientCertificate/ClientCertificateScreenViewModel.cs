/*
 * Hosts the client-certificate area of the app. The DI constructor stores its services, wires
 * GoBackCommand and at once opens the certificate revocation view in the inner ViewNavigator, so
 * that view is the first one shown. GoToRequestScreenAsync empties the inner navigator, both its
 * back stack and its current view, and then has the outer screen navigator switch to the Request
 * screen. Any failure is logged and handed to the exception handler, whose returned action is
 * awaited.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValleTra.Abstractions.Navigation;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.ClientCertificate.Revocation;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ZALBERIO.ViewModels.ClientCertificate
{
    /// <summary>
    /// Base <see cref="ScreenViewModel"/> for navigation inside <see cref="Routes.Screen.ClientCertificateScreen"/>
    /// </summary>
    public class ClientCertificateScreenViewModel : ObservableObject
    {
        private readonly ILogger<ClientCertificateScreenViewModel> _logger;
        private readonly IScreenNavigator _screenNavigator;
        private readonly ITalnevoDialogManager _dialogManager;
        private readonly ExceptionHandler _exceptionHandler;

        /// <summary>
        /// Only the design-time guard runs here, so every field, ViewNavigator and GoBackCommand
        /// stay null.
        /// </summary>
        public ClientCertificateScreenViewModel()
        {
            ThrowHelper.EnsureDesignTime();
        }

        public ClientCertificateScreenViewModel(ILogger<ClientCertificateScreenViewModel> logger,
            IScreenNavigator screenNavigator,
            IViewNavigator viewNavigator,
            ITalnevoDialogManager dialogManager,
            ExceptionHandler exceptionHandler)
        {
            _logger = logger;
            _screenNavigator = screenNavigator;
            ViewNavigator = viewNavigator;
            _dialogManager = dialogManager;
            _exceptionHandler = exceptionHandler;

            GoBackCommand = new AsyncRelayCommand(GoToRequestScreenAsync);

            // Navigation happens inside the constructor, so the injected view navigator must
            // already be usable when DI creates this object.
            ViewNavigator.NavigateTo(Routes.ClientCertificate.CertificateRevocation());
        }

        /// <summary>
        /// Navigation for Client Certificates Screens based on <see cref="RequestFlowViewModel"/>
        /// </summary>
        public IViewNavigator ViewNavigator { get; set; }

        public ICommand GoBackCommand { get; set; }

        /// <summary>
        /// Go back to <see cref="Routes.Screens.Request"/>
        /// </summary>
        public async Task GoToRequestScreenAsync()
        {
            try
            {
                // The inner navigator is emptied before the screen changes, so no certificate view
                // stays in its stack once the Request screen is shown.
                ViewNavigator.ClearBackStack();
                ViewNavigator.Clear();

                _screenNavigator.NavigateTo(Routes.Screens.Request());
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to navigate from the ClientCertificate screen to the Request screen.");
                // The exception is turned into a delegate that is invoked and awaited, so the
                // handler's reaction finishes before the command completes.
                await _exceptionHandler.ConvertToAction(e).Invoke();
            }
        }
    }
}
