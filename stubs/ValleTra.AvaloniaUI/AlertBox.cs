// Stand-in for ValleTra.AvaloniaUI.AlertBox: a framed message box; its kind comes from the style class
// (info, success, warning, error) and its look from Themes/ValleTraTheme.axaml.
using Avalonia;
using Avalonia.Controls;

namespace ValleTra.AvaloniaUI;

public class AlertBox : ContentControl
{
    public static readonly StyledProperty<bool> IsIconVisibleProperty =
        AvaloniaProperty.Register<AlertBox, bool>(nameof(IsIconVisible), true);

    public bool IsIconVisible
    {
        get => GetValue(IsIconVisibleProperty);
        set => SetValue(IsIconVisibleProperty, value);
    }
}
