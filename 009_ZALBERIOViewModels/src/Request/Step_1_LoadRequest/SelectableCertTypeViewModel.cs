/*
 * Holds one certificate billing type, the resource key used to display it and a selection flag,
 * each raising a property notification when changed; SelectRequestTypeViewModel builds these for
 * its lists.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using ZALBERIO.Abstractions.Models.Request;

namespace ZALBERIO.ViewModels.Request.Step_1_LoadRequest;

public class SelectableCertTypeViewModel : ObservableObject
{
    private CertificateBillingType _type;
    private string _typeStrKey;
    private bool _isSelected;

    /// <summary>
    /// IsSelected is not set here and starts false unless an object initializer sets it.
    /// </summary>
    public SelectableCertTypeViewModel(CertificateBillingType type, string typeStrKey)
    {
        _type = type;
        _typeStrKey = typeStrKey;
    }

    public CertificateBillingType Type { get => _type; set => SetProperty(ref _type, value); }
    public string TypeStrKey { get => _typeStrKey; set => SetProperty(ref _typeStrKey, value); }
    public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }
}
