/*
 * Builds and maintains the settings screen's sectioned menu from options, keeps one item marked as
 * selected, and drives the view navigator to that item's route. The menu is rebuilt from
 * SettingsScreenOptions on Initialize, whenever the options monitor reports a change, and whenever
 * the login session changes. Each rebuild drops items that need an authenticated user while nobody
 * is logged in, and it carries the current selection over by matching route strings. Leaving the
 * screen is allowed only when a user is authenticated and RaOptions has both CodeRa and Location;
 * otherwise an error dialog is shown. Dispose detaches the session handler and the options
 * listener.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValleTra.Abstractions.Localization;
using ValleTra.Abstractions.Navigation;
using ValleTra.Routing;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Collections;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Core;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using System.Windows.Input;

namespace ZALBERIO.ViewModels.Settings
{
	public class SettingsScreenViewModel : ObservableObject, IDisposable
	{
		private readonly ILogger<SettingsScreenViewModel> _logger;
		private readonly IScreenNavigator _screenNavigator;
		private readonly IViewNavigator _viewNavigator;
		private readonly IOptionsMonitor<SettingsScreenOptions> _settingsOptions;
		private readonly IOptionsMonitor<RaOptions> _raOptions;
		private readonly IAuthenticationStateProvider _authenticationStateProvider;
		private readonly ITalnevoDialogManager _dialogManager;
		private readonly IStringLocalizer _stringLocalizer;
		/// <summary>
		/// Subscription handle returned by OnChange; Dispose disposes and clears it so that later
		/// option changes no longer rebuild the menu.
		/// </summary>
		private IDisposable? _settingsOptionsListener;
		private bool _disposedValue;

		private ObservableCollectionEx<SettingsMenuSectionViewModel> _menuItems = new();
		private SettingsMenuItemViewModel? _selectedMenuItem;

		/// <summary>
		/// Design-time constructor: it builds the menu from hard-coded sample sections rather than
		/// injected options, and creates no commands or navigators.
		/// </summary>
		public SettingsScreenViewModel()
		{
			ZALBERIO.Guard.ThrowHelper.EnsureDesignTime();

			_logger = NullLoggerFactory.Instance.CreateLogger<SettingsScreenViewModel>();
			_authenticationStateProvider = new Core.Services.Security.CallbackAuthenticationStateProvider();
#pragma warning disable IDISP004 // Don't ignore created IDisposable
			var options = new SettingsScreenOptions
			{
				Sections =
				{
					new SettingsScreenOptions.Section("Section 1",
					[
						new SettingsScreenOptions.Item("Item 1", "route1", false),
						new SettingsScreenOptions.Item("Item 2", "route2", false),
						new SettingsScreenOptions.Item("Item 3", "route3", true),
						new SettingsScreenOptions.Item("Item 4", "route4", false),
					]),

					new SettingsScreenOptions.Section("Section 2",
					[
						new SettingsScreenOptions.Item("Item 4", "route4", false),
						new SettingsScreenOptions.Item("Item 5", "route5", false),
						new SettingsScreenOptions.Item("Item 6", "route6", false),
					]),

					new SettingsScreenOptions.Section("Section 3",
					[
						new SettingsScreenOptions.Item("Item 7", "route4", false),
						new SettingsScreenOptions.Item("Item 8", "route5", false),
						new SettingsScreenOptions.Item("Item 9", "route6", false),
					])
				}
			};
#pragma warning restore IDISP004 // Don't ignore created IDisposable

			PopulateMenuItems(options);
			// Picks the last item of the last section (Item 9 in the sample data) so a designer
			// shows a selected entry; going through the setter marks IsSelected without
			// navigating.
			SelectedMenuItem = MenuItems[^1].Items[^1];
		}

		public SettingsScreenViewModel(ILogger<SettingsScreenViewModel> logger, IScreenNavigator screenNavigator, IViewNavigator viewNavigator, IOptionsMonitor<SettingsScreenOptions> settingsOptions, IOptionsMonitor<RaOptions> raOptions, IAuthenticationStateProvider authenticationStateProvider, ITalnevoDialogManager dialogManager, IStringLocalizer stringLocalizer)
		{
			_logger = logger;
			_screenNavigator = screenNavigator;
			_viewNavigator = viewNavigator;
			_settingsOptions = settingsOptions;
			_raOptions = raOptions;
			_authenticationStateProvider = authenticationStateProvider;
			_dialogManager = dialogManager;
			_stringLocalizer = stringLocalizer;

			GoBackCommand = new AsyncRelayCommand(GoBackAsync);
			SelectMenuItemCommand = new RelayCommand<SettingsMenuItemViewModel>(SelectMenuItem);
			// From here on, every options change rebuilds the menu through PopulateMenuItems; the
			// returned handle is kept for Dispose.
			_settingsOptionsListener = _settingsOptions.OnChange(PopulateMenuItems);
			_authenticationStateProvider.LoginSessionChanged += AuthenticationStateProvider_LoginSessionChanged;
		}

		public ObservableCollectionEx<SettingsMenuSectionViewModel> MenuItems
		{
			get => _menuItems;
			set => SetProperty(ref _menuItems, value);
		}

		public SettingsMenuItemViewModel? SelectedMenuItem
		{
			get => _selectedMenuItem;
			// Clears IsSelected on the old item before marking the new one, so selecting through
			// here never leaves the previous item marked. The setter does not navigate;
			// SelectMenuItem does that.
			private set
			{
				if (_selectedMenuItem is not null)
					_selectedMenuItem.IsSelected = false;

				if (value is not null)
					value.IsSelected = true;

				SetProperty(ref _selectedMenuItem, value);
			}
		}

		/// <summary>
		/// Read fresh on each call: true only when the user is authenticated and both CodeRa and
		/// Location in the current RaOptions are non-empty. For example, an authenticated user with
		/// an empty Location still gets false.
		/// </summary>
		public bool CanLeaveSettings
		{
			get
			{
				var isAuth = _authenticationStateProvider.GetAuthenticationState().IsAuthenticated;
				_logger.LogDebug("CanLeaveSettings: IsAuthenticated: {AuthState}, HasCodeRa: {CodeRa}, HasRaLocation: {Location}", isAuth, !_raOptions.CurrentValue.CodeRa.IsNullOrEmpty(), !_raOptions.CurrentValue.Location.IsNullOrEmpty());
				return isAuth && !_raOptions.CurrentValue.CodeRa.IsNullOrEmpty() && !_raOptions.CurrentValue.Location.IsNullOrEmpty();
			}
		}

		// Used by our page/window to access the ViewNavigator
		public IViewNavigator ViewNavigator => _viewNavigator;

		public ICommand GoBackCommand { get; set; }
		public ICommand SelectMenuItemCommand { get; set; }

		/// <summary>
		/// Call after construction to fill the menu from the current options and open certificate
		/// management; if that route is not in the menu, null is passed to SelectMenuItem.
		/// </summary>
		public void Initialize()
		{
			PopulateMenuItems(_settingsOptions.CurrentValue);

			// Select the certificate management screen
			SelectMenuItem(GetCertificateManagementItem());
		}

		private async Task GoBackAsync()
		{
			_logger.LogDebug("Operator wants to go back");

			if (CanLeaveSettings)
			{
				_logger.LogDebug("Operator can leave settings, navigating to request screen");
				_screenNavigator.NavigateTo(Routes.Screens.Request());
			}
			else
			{
				_logger.LogWarning("Operator cannot leave settings, showing error dialog");
				await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["SettingsScreenViewModel_GoBackAsync_CannotLeaveSettingsError"]);
			}
		}

		private SettingsMenuItemViewModel? GetCertificateManagementItem()
		{
			var route = Routes.Settings.CertificateManagement();
			// Searches the sections in order and takes the first item whose RouteString equals the
			// certificate management route, so with duplicate routes the earliest one wins.
			var item = MenuItems.SelectMany(s => s.Items).FirstOrDefault(i => i.RouteString == route);
			if (item is null)
			{ // This should never happen!
				_logger.LogCritical("Certificate management item not found in menu items - probably invalid configuration!");
				return null;
			}

			return item;
		}

		/// <summary>
		/// Creates new item view models on every call, so the previous selection can only be
		/// carried over by route, not by instance.
		/// </summary>
		private void PopulateMenuItems(SettingsScreenOptions options)
		{
			_logger.LogTraceJson("Populating settings menu from these items: {Items}", options.Sections);
			// Authentication is sampled once per rebuild; an item with RequiresAuthenticatedUser
			// is kept only when this is true.
			var isAuth = _authenticationStateProvider.GetAuthenticationState().IsAuthenticated;
			var sections = options.Sections
				.Select(s => new SettingsMenuSectionViewModel(
					s.Name,
					s.Items
						.Where(x => isAuth || !x.RequiresAuthenticatedUser)
						.Select(i => new SettingsMenuItemViewModel(i.Name, i.Route, i.RequiresAuthenticatedUser))))
				.ToList();

			if (SelectedMenuItem is not null)
			{
				_logger.LogDebug("Re-selecting menu item {MenuItem}, because its viewmodel instance has changed", _selectedMenuItem);
				// The field is written directly, bypassing the setter, so no property-change
				// notice or navigation happens here. If the old route was filtered out, the
				// selection silently becomes null.
				var matchingItem = sections.SelectMany(x => x.Items).FirstOrDefault(x => x.RouteString == _selectedMenuItem?.RouteString);
				if (matchingItem is not null)
				{
					matchingItem.IsSelected = true;
				}
				
				_selectedMenuItem = matchingItem;
			}

			// Contents are replaced inside the existing collection instead of assigning a new
			// MenuItems instance.
			MenuItems.ReplaceAll(sections);
		}

		private void SelectMenuItem(SettingsMenuItemViewModel? source)
		{
			_logger.LogDebug("Selecting menu item {ItemName} ({MenuItem})", source?.Name, source?.RouteString);
			// Selecting the item that is already selected does nothing, so repeated clicks do not
			// navigate again; passing null while nothing is selected is also a no-op.
			if (source == SelectedMenuItem)
			{
				_logger.LogDebug("Menu item is already selected, skipping navigation");
				return;
			}

			SelectedMenuItem = source;
			Navigate();

			void Navigate() // Nav occurs on a property change event i.e. the VM is selected but does not navigate. As we are recreating the VM instance we need to trigger the nav manually. Therefore we check if selected again and if so we can navigate
			{
				if (SelectedMenuItem is null)
				{
					_logger.LogDebug("Selected menu item is null, clearing current control");
					ViewNavigator.CurrentControl = null; // Clear the current control
				}
				else
				{
					ViewNavigator.NavigateTo(SelectedMenuItem.RouteString);
				}
			}
		}

		private void AuthenticationStateProvider_LoginSessionChanged(object? sender, EventArgs e)
		{
			_logger.LogDebug("Authentication state changed, repopulating menu items");

			// Some menu items require the operator to be logged in, so we need to update this
			PopulateMenuItems(_settingsOptions.CurrentValue);

			// Falls back to certificate management when the user is logged out and the selected
			// item needs authentication, or when nothing is selected. Example: after logging out
			// while on an auth-only item, the rebuild above drops that item and nulls the
			// selection, so the null test already triggers the fallback.
			if ((!_authenticationStateProvider.GetAuthenticationState().IsAuthenticated
				&& SelectedMenuItem is { RequiresAuth: true })
				|| SelectedMenuItem is null)
			{
				_logger.LogDebug("User is not authenticated, selecting certificate management item");
				// The user has logged out, so we need to select the default menu item
				SelectMenuItem(GetCertificateManagementItem());
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			// The flag makes repeated Dispose calls harmless; the cleanup runs only on the first
			// call with disposing set.
			if (!_disposedValue)
			{
				if (disposing)
				{
					// Unsubscribe, i.e. framework subscribes the first object (this) and then requests a dispose from it
					// as nothing in our object can reference this, it will never destruct and thus never remove our event
					// handlers from the static class.
					_authenticationStateProvider.LoginSessionChanged -= AuthenticationStateProvider_LoginSessionChanged;

					_settingsOptionsListener?.Dispose();
					_settingsOptionsListener = null;
				}

				_disposedValue = true;
			}
		}

		public void Dispose()
		{
			// Não altere este código. Coloque o código de limpeza no método 'Dispose(bool disposing)'
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}

	internal static class RouteStringExtensions
	{
		/// <summary>
		/// Parses with Route.TryParse and throws ArgumentException naming the parameter when
		/// parsing fails, rather than returning a default route.
		/// </summary>
		public static Route ToRoute(this string s)
		{
			if (!Route.TryParse(s, out var route))
			{
				throw new ArgumentException("Invalid route string", nameof(s));
			}

			return route;
		}
	}
}
