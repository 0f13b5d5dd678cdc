using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.UI;

namespace CreateMandateRequestPlugin.ViewModels;

/// <summary>
/// View model of SelectMandateView: lists the mandate configurations, filters them by the search
/// text and closes the in-place dialog with the chosen MandateObjectViewModel, or with null on
/// cancel.
/// </summary>
public class SelectMandateViewModel : ObservableObject
{
    private readonly ILogger<SelectMandateViewModel>? _logger;
    private readonly List<MandateObjectViewModel> _mandates;
    private MandateObjectViewModel? _selectedMandate;
    private string? _searchText;

    /// <summary>
    /// Design-time constructor.
    /// </summary>
    public SelectMandateViewModel()
        : this(null, [], null, null, null)
    {
    }

    public SelectMandateViewModel(ILogger<SelectMandateViewModel>? logger, List<MandateObjectViewModel> mandates,
        ITalnevoDialogManager? dialogManager, IStringLocalizer? stringLocalizer, IViewNavigator? viewNavigator)
    {
        _logger = logger;
        _mandates = mandates;
        FilteredMandates = new ObservableCollection<MandateObjectViewModel>(mandates);
        CancelCommand = new RelayCommand(Cancel);
        ChooseConfigurationCommand = new RelayCommand(ChooseConfiguration);
    }

    /// <summary>
    /// Set by the view from the dialog manager's callbacks.
    /// </summary>
    public CloseDialogCallback Close { get; set; } = _ => { };

    public CloseDialogCallback ForceCloseDialog { get; set; } = _ => { };

    public ObservableCollection<MandateObjectViewModel> FilteredMandates { get; }

    public RelayCommand CancelCommand { get; }

    public RelayCommand ChooseConfigurationCommand { get; }

    public bool BtnChooseIsEnabled => SelectedMandate is not null;

    public MandateObjectViewModel? SelectedMandate
    {
        get => _selectedMandate;
        set
        {
            // Only one row is marked as selected at a time.
            if (_selectedMandate is not null)
            {
                _selectedMandate.IsSelected = false;
            }

            if (value is not null)
            {
                value.IsSelected = true;
            }

            if (SetProperty(ref _selectedMandate, value))
            {
                OnPropertyChanged(nameof(BtnChooseIsEnabled));
            }
        }
    }

    /// <summary>
    /// Filters by mandate id and name, pay parent id and name and description (case-insensitive);
    /// empty text shows all configurations.
    /// </summary>
    public string? SearchText
    {
        get => _searchText;
        set
        {
            if (!SetProperty(ref _searchText, value))
            {
                return;
            }

            FilteredMandates.Clear();
            foreach (var mandate in _mandates.Where(x => Matches(x, value)))
            {
                FilteredMandates.Add(mandate);
            }
        }
    }

    private static bool Matches(MandateObjectViewModel mandate, string? text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return true;
        }

        var m = mandate.MandateConfiguration;
        return new[] { m.MandateId, m.MandateName, m.PayparentId, m.PayparentName, m.ConfigurationDesc }
            .Any(x => x?.Contains(text.Trim(), StringComparison.OrdinalIgnoreCase) == true);
    }

    private void Cancel()
    {
        _logger?.LogInformation("Mandate selection cancelled");
        Close(null);
    }

    private void ChooseConfiguration()
    {
        if (SelectedMandate is null)
        {
            return;
        }

        _logger?.LogInformation("Mandate {MandateId} with pay parent {PayParentId} chosen",
            SelectedMandate.MandateConfiguration.MandateId, SelectedMandate.MandateConfiguration.PayparentId);
        Close(SelectedMandate);
    }
}
