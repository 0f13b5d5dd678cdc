/*
 * Shows one request's recapitulation in a routed Avalonia view: the router fills RequestId from
 * the route's int segment, and OnParametersSet then has the view model load that request.
 */
using System.Threading.Tasks;
using Avalonia.Controls;
using ValleTra.Abstractions.Navigation;
using ValleTra.Routing;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.Request.Recapitulation;

namespace ZALBERIO.Views.Request.Recapitulation;

[Route("/request/{requestId:int}/recapitulation")]
public partial class RecapitulationView : UserControl, IRoutable
{
    public RecapitulationView()
    {
        ThrowHelper.EnsureDesignTime();
        DataContext = _vm = new RecapitulationViewModel();
        InitializeComponent();
    }

    [FromRoute("requestId")] public int RequestId { get; set; }

    /// <summary>
    /// The injected view model becomes the DataContext, so the bindings and Init work on the same
    /// instance.
    /// </summary>
    public RecapitulationView(RecapitulationViewModel vm)
    {
        DataContext = _vm = vm;
        InitializeComponent();
    }

    public void OnParametersSet() => Init();

    private readonly RecapitulationViewModel _vm;

    private async Task Init()
    {
        await _vm.InitAsync(RequestId);
    }
}
