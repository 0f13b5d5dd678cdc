/*
 * Waiting view for the CA step of a request, reached by a route that supplies the integer request
 * id. It only forwards to its view model: initialization for the routed id, a state-change
 * notification once loaded, and clearing of step progressions when removed from the visual tree.
 */
using System;
using System.Threading.Tasks;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;

using ValleTra.Abstractions.Navigation;
using ValleTra.Routing;

using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.Request.CaProcessing;

namespace ZALBERIO.Views.Request.CaProcessing;

[Route("/request/{requestId:int}/ca/wait")]
public partial class CaProcessingView : UserControl, IRoutable
{
    private readonly CaProcessingViewModel _vm;

    public CaProcessingView()
    {
        ThrowHelper.EnsureDesignTime();

        DataContext = _vm = new CaProcessingViewModel();

        InitializeComponent();
    }

    public CaProcessingView(CaProcessingViewModel vm)
    {
        DataContext = _vm = vm;

        InitializeComponent();

        Loaded += CaProcessingView_Loaded;
    }

    private void CaProcessingView_Loaded(object? sender, RoutedEventArgs e)
    {
        // Passes the routed RequestId as a StateChanged notification, so loading the view reaches
        // the view model like a state change.
        _vm.OnRequestChanged(this, new RequestChangedEventArgs(RequestId, RequestChangedType.StateChanged));
    }

    [FromRoute("requestId")]
    public int RequestId { get; set; }

    public void OnParametersSet()
    {
        // The task is discarded, so this returns before InitAsync finishes.
        _ = InitData();
    }

    private async Task InitData()
    {
        await _vm.InitAsync(RequestId);
    }

    protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
    {
        base.OnDetachedFromVisualTree(e);

        // Runs after the base detach handling, each time the view leaves the visual tree.
        _vm.ClearStepProgressions();
    }
}
