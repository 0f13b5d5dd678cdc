/*
 * Shows a routed settings screen bound to its view model, initializing the view model on load and
 * disposing it when the control leaves the visual tree.
 */
using Avalonia.Controls;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.Settings;
using ValleTra.Routing;

namespace ZALBERIO.Views.Settings;

[Route("/settings/screen/settings")]
public partial class SettingsScreen : UserControl
{
    private readonly SettingsScreenViewModel _vm;

    public SettingsScreen()
    {
        ThrowHelper.EnsureDesignTime();
        DataContext = _vm = new SettingsScreenViewModel();
        InitializeComponent();
    }

    public SettingsScreen(SettingsScreenViewModel vm)
    {
        DataContext = _vm = vm;
        InitializeComponent();
        // Only this constructor hooks Loaded, so Initialize never runs for the parameterless one.
        Loaded += SettingsScreen_Loaded;
    }

    private void SettingsScreen_Loaded(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        _vm.Initialize();
    }

    protected override void OnDetachedFromVisualTree(Avalonia.VisualTreeAttachmentEventArgs e)
    {
        base.OnDetachedFromVisualTree(e);

        // Disposed after the base detach handling has run.
        _vm.Dispose();
    }
}
