/*
 * Routed Avalonia view for one request: the route's integer requestId fills RequestId, and when
 * parameters are set the view passes it to its injected view model, which loads the request.
 */
using System.CodeDom.Compiler;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.VisualTree;
using Avalonia.Controls.Chrome;
using ZALBERIO.Extensions;
using ZALBERIO.ViewModels.Request.CaProcessing;
using Microsoft.Extensions.DependencyInjection;
using ValleTra.Abstractions.Navigation;
using ValleTra.Routing;
using AVVI94.Breakpoints.Avalonia.Controls;

namespace ZALBERIO.Views.Request.CaProcessing;

[Route("/request/{requestId:int}/printSignSendRequest")]
public partial class SignSendRequestView : UserControl, IRoutable
{
    /// <summary>
    /// Null when the design-time constructor is used.
    /// </summary>
    private readonly SignSendRequestViewModel _vm;
    
    [FromRoute("requestId")]
    public int RequestId { get; set; }
    
    /// <summary>
    /// Design-time constructor
    /// </summary>
    public SignSendRequestView()
    {
        Guard.ThrowHelper.EnsureDesignTime();
        InitializeComponent();
    }

    public SignSendRequestView(SignSendRequestViewModel vm)
    {
        _vm = vm;
        // Set before InitializeComponent so bindings resolve against the view model from the
        // start.
        DataContext = _vm;
        InitializeComponent();
    }
    
    public void OnParametersSet()
    {
        // Fire-and-forget: returns before loading finishes, and exceptions from InitAsync are not
        // observed here.
        _ = LoadRequest();
    }

    private async Task LoadRequest()
    {
        await _vm.InitAsync(RequestId);
    }
}
