using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;

namespace ZALBERIO.Views.Request;

/// <summary>
/// The request menu on small breakpoints: collapsed to a strip, opened over the content.
/// </summary>
public partial class CollapsibleRequestMenu : UserControl
{
    public static readonly StyledProperty<bool> IsOpenProperty =
        AvaloniaProperty.Register<CollapsibleRequestMenu, bool>(nameof(IsOpen), defaultBindingMode: BindingMode.TwoWay);

    public CollapsibleRequestMenu()
    {
        InitializeComponent();
    }

    public bool IsOpen
    {
        get => GetValue(IsOpenProperty);
        set => SetValue(IsOpenProperty, value);
    }
}
