/*
 * Code-behind for the request screen view, reached through the "/request/screen/request" route.
 * The runtime constructor stores the injected view model as both `_vm` and `DataContext`, and
 * subscribes to `Loaded` so that `InitAsync` starts once the view is shown. While the screen is
 * visible, the main window's colored title-bar strip follows the request menu's width. Detaching
 * from the visual tree resets the strip, disposes the view model and removes the `Loaded` handler.
 */
using AVVI94.Breakpoints.Avalonia.Controls;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels;
using ZALBERIO.ViewModels.Request;
using ValleTra.AvaloniaUI.Services.Navigation;
using ValleTra.Routing;
using Microsoft.Extensions.DependencyInjection;
using AvaloniaApplication = Avalonia.Application;
using ValleTra.AvaloniaUI;
using Avalonia.Media;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.VisualTree;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ZALBERIO.Views.Request;

[Route("/request/screen/request")]
public partial class RequestScreen : UserControl
{
    /// <summary>
    /// Evaluated anew on each access; outside design mode it is null when the lifetime is not a
    /// classic desktop one, so callers pattern-match before use.
    /// </summary>
    private MainWindow _mainWindow =>
        !Avalonia.Controls.Design.IsDesignMode
            ? (MainWindow)(AvaloniaApplication.Current?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)?.MainWindow
            : new MainWindow();

    private readonly RequestScreenViewModel _vm;
    private IDisposable _keyDownListener;

    public RequestScreen()
    {
        ThrowHelper.EnsureDesignTime();
        InitializeComponent();
    }

    public RequestScreen(RequestScreenViewModel vm)
    {
        DataContext = _vm = vm;
        InitializeComponent();
        this.Loaded += RequestScreen_Loaded;
    }

    /// <summary>
    /// Strip width follows the sender's Bounds (width 240 gives a 240 strip) and drops to 0 when it
    /// is hidden; any visual-parent change sets the "Surface.Bright" color.
    /// </summary>
    private void RequestMenu_PropertyChanged(object sender, AvaloniaPropertyChangedEventArgs e)
    {
        if (_mainWindow is not { } window) return;
        if (e.Property == Visual.BoundsProperty && e.NewValue is Rect bounds)
        {
            MainWindow.SetColoredTitleBarWidth(window, bounds.Width);
        }
        else if (e.Property == Visual.IsVisibleProperty && sender is Visual v)
        {
            MainWindow.SetColoredTitleBarWidth(window, e.GetNewValue<bool>() ? v.Bounds.Width : 0);
        }
        else if (e.Property == Visual.VisualParentProperty && e.NewValue != null)
        {
            MainWindow.SetColoredTitleBarColor(window, AvaloniaApplication.Current.GetColor("Surface.Bright"));
        }
        else if (e.Property == Visual.VisualParentProperty && e.NewValue == null)
        {
            MainWindow.SetColoredTitleBarColor(window, AvaloniaApplication.Current.GetColor("Surface.Bright"));
        }
    }

    public void RequestScreen_Loaded(object sender, RoutedEventArgs e)
    {
        // Not awaited, so the handler returns at once and exceptions from InitAsync are not
        // observed here.
        _ = InitViewModelAsync();
    }

    private async Task InitViewModelAsync()
    {
        await _vm.InitAsync();
    }

    protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
    {
        base.OnDetachedFromVisualTree(e);

        // Width 0 keeps the strip from staying on screen after this view leaves.
        if (_mainWindow is { } window) MainWindow.SetColoredTitleBarWidth(window, 0);

        _vm.Dispose();
        _keyDownListener?.Dispose();
        _keyDownListener = null;

        // After `_vm` is disposed, removing the handler stops a later re-attach from calling
        // InitAsync again.
        this.Loaded -= RequestScreen_Loaded;
    }

    private void Border_PointerReleased(object sender, PointerReleasedEventArgs e)
    {
        // Hit-tests the release point; true when any visual there is this control or one of its
        // descendants.
        var clickedGridElement = this.GetVisualsAt(e.GetPosition(this)).Any(
            c => this == c || this.IsVisualAncestorOf(c));
        if (clickedGridElement) _vm.RequestListIsExpanded = false;
    }
}
