/*
 * Bindable section of the settings menu that pairs a localization key for its title with an
 * observable collection of SettingsMenuItemViewModel entries; setting either property raises
 * change notification through SetProperty, so a view can swap the title key or the whole item list
 * at runtime.
 */
using ZALBERIO.Abstractions.Collections;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZALBERIO.ViewModels.Settings;

public class SettingsMenuSectionViewModel : ObservableObject
{
	private string _sectionNameKey;
	private ObservableCollectionEx<SettingsMenuItemViewModel> _items;

	public SettingsMenuSectionViewModel(string sectionNameKey, IEnumerable<SettingsMenuItemViewModel> items)
	{
		_sectionNameKey = sectionNameKey;
		_items = new ObservableCollectionEx<SettingsMenuItemViewModel>(items);
	}

	public string SectionNameKey
	{
		get => _sectionNameKey;
		set => SetProperty(ref _sectionNameKey, value);
	}

	public ObservableCollectionEx<SettingsMenuItemViewModel> Items
	{
		get => _items;
		set => SetProperty(ref _items, value);
	}
}
