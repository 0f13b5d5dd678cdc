/*
 * Shows the login view over a LoginViewModel: it sets the model as its data context, starts the
 * model's initialization once loaded, and ties the main window's title bar background to the Root
 * element's background.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.Startup;
using ValleTra.AvaloniaUI.Controls.WindowChrome;
using ValleTra.Routing;
using Avalonia.Controls.Primitives;

namespace ZALBERIO.Views.Login;

[Route("/startup/screen/startup")]
public partial class LoginScreen : UserControl
{
    readonly LoginViewModel _vm;

    // a shortcut to main window properties.
    private MainWindow _mainWindow => (MainWindow)((Avalonia.Controls.ApplicationLifetimes.IClassicDesktopStyleApplicationLifetime)Avalonia.Application.Current!.ApplicationLifetime!).MainWindow!;

    //Avalonia constructor
    public LoginScreen()
    {
        ThrowHelper.EnsureDesignTime();
        InitializeComponent();
    }

    public LoginScreen(LoginViewModel vm)
    {
        DataContext = _vm = vm;
        InitializeComponent();
        Loaded += StartupWithLoginView_Loaded;
    }

    private void StartupWithLoginView_Loaded(object? sender, RoutedEventArgs e)
    {
        _vm.InitAsync();
    }

    protected override void OnAttachedToVisualTree(Avalonia.VisualTreeAttachmentEventArgs e)
    {
        base.OnAttachedToVisualTree(e);
        // The ! indexer binds rather than copies, so the title bar follows later changes to Root's
        // background.
        _mainWindow[!TitleBarEx.BackgroundProperty] = Root[!TemplatedControl.BackgroundProperty];
    }
}
