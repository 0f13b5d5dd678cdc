/*
 * Avalonia user control routed at /settings/print, whose DataContext and _vm hold one
 * SettingsPrintViewModel that is either built here or passed in.
 */
using Avalonia.Controls;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.Settings.Print;
using ValleTra.Routing;

namespace ZALBERIO.Views.Settings.Print;

[Route("/settings/print")]
public partial class SettingsPrintView : UserControl
{
    private readonly SettingsPrintViewModel _vm;
    
    public SettingsPrintView()
    {
        ThrowHelper.EnsureDesignTime();
        DataContext = _vm = new SettingsPrintViewModel();
        InitializeComponent();
    }

    public SettingsPrintView(SettingsPrintViewModel vm)
    {
        // Both fields get the same instance before InitializeComponent loads the markup.
        DataContext = _vm = vm;
        InitializeComponent();
    }
}
