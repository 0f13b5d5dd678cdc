/*
 * Bindable settings-menu entry: the name, route text, auth flag and selection flag each raise
 * change notifications through SetProperty, while Route is built from the route text only when it
 * is read.
 */
using System.Diagnostics.CodeAnalysis;
using ValleTra.Routing;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZALBERIO.ViewModels.Settings;

public class SettingsMenuItemViewModel : ObservableObject
{
	private string _name;
	private string _routeString;
	private Route? _route;
	private bool _requiresAuth;
	private bool _isSelected;

	public SettingsMenuItemViewModel(string name, string route, bool requiresAuth)
	{
		_name = name;
		_routeString = route;
		_requiresAuth = requiresAuth;
	}

	public string Name
	{
		get => _name;
		set => SetProperty(ref _name, value);
	}

	public string RouteString
	{
		get => _routeString;
		set => SetProperty(ref _routeString, value);
	}

	public Route? Route
	{
		get
		{
			// The text is parsed on the first read and the result is cached; a failed parse leaves
			// _route null, so the next read tries again.
			if (!_routeString.IsNullOrEmpty() && _route is null && Route.TryParse(_routeString, out var route))
				_route = route;
			return _route;
		}
	}

	public bool RequiresAuth
	{
		get => _requiresAuth;
		set => SetProperty(ref _requiresAuth, value);
	}

	public bool IsSelected
	{
		get => _isSelected;
		set => SetProperty(ref _isSelected, value);
	}
}
