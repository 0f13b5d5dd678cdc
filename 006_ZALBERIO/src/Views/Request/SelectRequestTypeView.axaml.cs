/*
 * Routed view that passes the request id from its route to the injected view model's InitAsync
 * once parameters are set; that view model is also its data context.
 */
using System.Threading.Tasks;
using Avalonia.Controls;
using ZALBERIO.Guard;
using ValleTra.Abstractions.Navigation;
using ValleTra.Routing;
using ZALBERIO.ViewModels.Request.Step_1_LoadRequest;

namespace ZALBERIO.Views.Request;

[Route("/request/{requestId:int}/selectRequestType")]
public partial class SelectRequestTypeView : UserControl, IRoutable
{
    private readonly SelectRequestTypeViewModel? _vm;

    public SelectRequestTypeView()
    {
        ThrowHelper.EnsureDesignTime();
        InitializeComponent();
    }

    public SelectRequestTypeView(SelectRequestTypeViewModel vm)
    {
        InitializeComponent();
        DataContext = _vm = vm;
    }

    [FromRoute("requestId")] public int RequestId { get; set; }

    public void OnParametersSet() => InitAsync();

    /// <summary>
    /// _vm is only set by the view-model constructor, so this call needs that constructor to have
    /// been used.
    /// </summary>
    private async Task InitAsync() => await _vm!.InitAsync(RequestId);
}
