using CommunityToolkit.Mvvm.ComponentModel;
using ZALBERIO.Abstractions.Models.Mandates;

namespace CreateMandateRequestPlugin.ViewModels;

/// <summary>
/// One mandate configuration in the selection list; IsSelected drives the row's radio button.
/// </summary>
public class MandateObjectViewModel : ObservableObject
{
    private bool _isSelected;

    public MandateObjectViewModel(MandateConfiguration mandateConfiguration)
    {
        MandateConfiguration = mandateConfiguration;
    }

    public MandateConfiguration MandateConfiguration { get; }

    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value);
    }
}
