/*
 * Routed payment page view: the router fills RequestId from the URL's requestId segment, then
 * OnParametersSet asks the view model to load data for that request.
 */
using System.Threading.Tasks;
using Avalonia.Controls;
using ValleTra.AvaloniaUI;
using ValleTra.Routing;
using ZALBERIO.ViewModels.Request.Payment;
using ZALBERIO.Guard;
using ValleTra.Abstractions.Navigation;

namespace ZALBERIO.Views.Request.Payment;

[Route("/request/{requestId:int}/fillData/payment")]
public partial class PaymentView : UserControl, IRoutable
{
    [FromRoute("requestId")] public int RequestId { get; set; }
    private readonly PaymentViewModel _vm;

    public PaymentView()
    {
        ThrowHelper.EnsureDesignTime();
        DataContext = _vm = new PaymentViewModel();
        InitializeComponent();
    }

    public PaymentView(PaymentViewModel vm)
    {
        // DataContext is set before InitializeComponent, so bindings resolve against this view
        // model.
        DataContext = _vm = vm;
        InitializeComponent();
    }

    public void OnParametersSet()
    {
        // The task is not awaited, so this returns before loading finishes.
        InitAsync();
    }

    private async Task InitAsync()
    {
        await _vm.InitAsync(RequestId);
    }
}
