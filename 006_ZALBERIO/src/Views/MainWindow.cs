/*
 * Main window that feeds its size and current width breakpoint into the view model's title bar
 * state, and opens developer tools on F3. When loaded, it either reports a stored startup failure
 * and exits, or hands control to the view model. The view model passed to the constructor becomes
 * the DataContext and is shared by every handler, while the parameterless constructor serves the
 * designer. Attached properties let elements carry a colored title bar width, brush and shadow.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Reactive;
using AVVI94.Breakpoints.Avalonia.Collections;
using AVVI94.Breakpoints.Avalonia.Controls;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels;

namespace ZALBERIO.Views;

public partial class MainWindow : Window
{
    /// <summary>
    /// Breakpoint names paired with widths; the subscription in the constructor looks names up here
    /// to recover the width, e.g. "S" yields 1366.0.
    /// </summary>
    private static readonly BreakpointList _bList = new() { ("XS", 1130.0), ("S", 1366.0), ("M", 1600.0), ("L", 1720.0) };
    private readonly MainWindowViewModel _vm;
    public static readonly AttachedProperty<double> ColoredTitleBarWidthProperty = AvaloniaProperty.RegisterAttached<MainWindow, StyledElement, double>("ColoredTitleBarWidth");
    public static readonly AttachedProperty<IBrush> ColoredTitleBarColorProperty = AvaloniaProperty.RegisterAttached<MainWindow, StyledElement, IBrush>("ColoredTitleBarColor");
    public static readonly AttachedProperty<BoxShadows?> ColoredTitleBarShadowProperty = AvaloniaProperty.RegisterAttached<MainWindow, StyledElement, BoxShadows?>("ColoredTitleBarShadow");

    public MainWindow()
    {
        ThrowHelper.EnsureDesignTime();
        InitializeComponent();
    }

    public MainWindow(MainWindowViewModel vmMainWIn)
    {
        DataContext = _vm = vmMainWIn;
        InitializeComponent();

        Loaded += Window_Loaded;

        Breakpoints.SetValues(this, _bList);
        Breakpoints.SetIsBreakpointProvider(this, true);
        // The Changed stream belongs to the property itself, so this handler receives breakpoint
        // changes raised on any element, not only this window.
        Breakpoints.CurrentBreakpointProperty.Changed.Subscribe(new AnonymousObserver<AvaloniaPropertyChangedEventArgs<string?>>(e => {
            // A null name is looked up as an empty string; any name missing from the list resets
            // Breakpoint to 0 and BreakpointString to null, while "M" sets 1600.0 and "M".
            if (_bList.TryGetValue(e.NewValue.Value ?? "", out var bp))
            {
                _vm.TitleBar.Breakpoint = bp;
                _vm.TitleBar.BreakpointString = e.NewValue.Value;
            }
            else
            {
                _vm.TitleBar.Breakpoint = 0;
                _vm.TitleBar.BreakpointString = null;
            }
        }));

        // Handle global keydown
        if (!Avalonia.Controls.Design.IsDesignMode)
            AddHandler(KeyDownEvent, OnWindowKeyDown, RoutingStrategies.Direct | RoutingStrategies.Bubble, handledEventsToo: true);
    }

    public Exception? DatabaseMigrationException { get; set; }

    /// <summary>
    /// Registered with handledEventsToo, so F3 reaches this handler even after a child control has
    /// already handled the key.
    /// </summary>
    private void OnWindowKeyDown(object? sender, KeyEventArgs e)
    {
        if (e.Key == Key.F3)
        {
            _vm.ShowDevToolsWindow();
            e.Handled = true;
        }
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        if (!Design.IsDesignMode)
        {
            // Every Bounds change copies width and height into the title bar state; the base call
            // below still runs for every property.
            if (change.Property.Name == nameof(Bounds))
            {
                _vm.TitleBar.WindowWidth = Bounds.Width;
                _vm.TitleBar.WindowHeight = Bounds.Height;
            }
        }
        
        base.OnPropertyChanged(change);
    }

    private async void Window_Loaded(object? sender, RoutedEventArgs e)
    {
        if (Design.IsDesignMode)
            return;

        // A migration error assigned before the window loads is shown through the view model, then
        // the process ends with exit code 1 instead of continuing normal startup.
        if (DatabaseMigrationException != null)
        {
            await _vm.OnStartupFailedAsync(DatabaseMigrationException);
            Environment.Exit(1);
            return;
        }

        await (this.DataContext as MainWindowViewModel)?.OnMainWindowLoaded();
    }

    /// <summary>
    /// Static accessor pairs for the attached title bar properties, usable on any StyledElement
    /// from code or markup.
    /// </summary>
    public static void SetColoredTitleBarWidth(StyledElement element, double value)
    {
        element.SetValue(ColoredTitleBarWidthProperty, value);
    }

    public static double GetColoredTitleBarWidth(StyledElement element)
    {
        return element.GetValue(ColoredTitleBarWidthProperty);
    }
    public static void SetColoredTitleBarColor(StyledElement element, IBrush value)
    {
        element.SetValue(ColoredTitleBarColorProperty, value);
    }

    public static IBrush GetColoredTitleBarColor(StyledElement element)
    {
        return element.GetValue(ColoredTitleBarColorProperty);
    }

    public static void SetColoredTitleBarShadow(StyledElement element, BoxShadows? value)
    {
        element.SetValue(ColoredTitleBarShadowProperty, value);
    }

    public static BoxShadows? GetColoredTitleBarShadow(StyledElement element)
    {
        return element.GetValue(ColoredTitleBarShadowProperty);
    }
}
