/*
 * Avalonia view for choosing a pay parent for the request whose id comes from the route. The view
 * model is injected and becomes the DataContext, and OnParametersSet starts loading it once
 * RequestId is bound. A key handler registered in the constructor and removed on detach adds
 * Ctrl+F to focus search and F5 to reload.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using ValleTra.Abstractions.Navigation;
using ValleTra.Routing;
using ZALBERIO.Abstractions.Models.PayParent;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels;
using ZALBERIO.ViewModels.Request.PayParent;
using System;

namespace ZALBERIO.Views.Request.PayParent;
[Route("/request/{requestId:int}/fillData/selectPayParent")]
public partial class SelectPayParentView : UserControl, IRoutable
{
    [FromRoute("requestId")]
    public int RequestId { get; set; }

    private readonly SelectPayParentViewModel _vm;
    private IDisposable? _keyDownListener;

    public SelectPayParentView()
    {
        ThrowHelper.EnsureDesignTime();
        InitializeComponent();
    }

    public SelectPayParentView(SelectPayParentViewModel vm)
    {
        DataContext = _vm = vm;
        InitializeComponent();
        // Class handler covers every TopLevel, including already-handled events, so shortcuts work
        // even when a child consumed the key.
        _keyDownListener = InputElement.KeyDownEvent.AddClassHandler<TopLevel>(OnKeyDown, RoutingStrategies.Direct | RoutingStrategies.Bubble, true);
    }

    public void OnParametersSet()
    {
        _ = _vm.InitAsync(RequestId);
    }

    public async void OnKeyDown(TopLevel level, KeyEventArgs args)
    {
        if (args is { KeyModifiers: KeyModifiers.Control, Key: Key.F })
        {
            // Text is only selected when focus actually succeeded.
            if (SearchTextBox.Focus())
            {
                SearchTextBox.BringIntoView();
                SearchTextBox.SelectAll();
            }
        }
        if (args.Key is Key.F5)
        {
            // Flag stays set while search text is cleared and items reload; Ctrl+F5 passes true.
            _vm.PreventSearching = true;
            if (!_vm.SearchText.IsNullOrEmpty())
            {
                _vm.SearchText = null;
            }
            await _vm.LoadPayParentsAsync(args.KeyModifiers == KeyModifiers.Control);
            _vm.PreventSearching = false;   
        }
    }

    public async void Border_DoubleTapped(object? sender, TappedEventArgs e)
    {
        // Null reaches the view model when the tapped element's DataContext isn't a
        // Selectable<AvailablePayParent>.
        await _vm.PayParentDoubleClicked((sender as Visual)?.DataContext as Selectable<AvailablePayParent>);
    }

    protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
    {
        base.OnDetachedFromVisualTree(e);

        // Removes the class handler so a detached view stops reacting to keys.
        _keyDownListener?.Dispose();
        _keyDownListener = null;
    }
}
