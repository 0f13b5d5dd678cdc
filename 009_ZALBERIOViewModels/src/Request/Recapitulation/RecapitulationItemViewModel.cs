/*
 * Holds one row of a recapitulation list: a name, a value, an optional end value, and highlight
 * and empty flags. Each setter goes through SetProperty, so bound views are notified of changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZALBERIO.ViewModels.Request.Recapitulation;

public class RecapitulationItemViewModel : ObservableObject
{
    private string? _name;
    private string? _value;
    private string? _endValue;
    private bool _isHighlighted;
    private bool _isEmpty;

    /// <summary>
    /// Builds a row with only a start value. EndValue stays null and IsEmpty is false.
    /// </summary>
    public RecapitulationItemViewModel(string name, string value, bool isHighlighted = false)
    {
        _name = name;
        _value = value;
        _isHighlighted = isHighlighted;
        _isEmpty = false;
    }

    public RecapitulationItemViewModel(string name, string value, string endValue, bool isHighlighted = false)
    {
        _name = name;
        _value = value;
        _endValue = endValue;
        _isHighlighted = isHighlighted;
        _isEmpty = false;
    }

    /// <summary>
    /// Builds a placeholder row. Name, Value and EndValue stay null and IsEmpty is true.
    /// </summary>
    public RecapitulationItemViewModel()
    {
        _isHighlighted = false;
        _isEmpty = true;
    }

    public string? Name { get => _name; set => SetProperty(ref _name, value); }
    public string? Value { get => _value; set => SetProperty(ref _value, value); }
    public string? EndValue { get => _endValue; set => SetProperty(ref _endValue, value); }
    public bool IsHighlighted { get => _isHighlighted; set => SetProperty(ref _isHighlighted, value); }
    public bool IsEmpty { get => _isEmpty; set => SetProperty(ref _isEmpty, value); }
}
