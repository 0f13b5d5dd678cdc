/*
 * Shows print-protocol content for a request, reached through a route carrying an integer request
 * id; OnParametersSet passes RequestId to the view model's InitAsync without waiting for it.
 */
using System.Threading.Tasks;
using Avalonia.Controls;
using ValleTra.Abstractions.Navigation;
using ValleTra.Routing;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.Request.CaProcessing;

namespace ZALBERIO.Views.Request.CaProcessing;

[Route("/request/{requestId:int}/printProtocolRequest")]
public partial class PrintProtocolView : UserControl, IRoutable
{
  private readonly PrintProtocolViewModel _vm;

  public PrintProtocolView()
  {
    ThrowHelper.EnsureDesignTime();
    DataContext = _vm = new PrintProtocolViewModel();
    InitializeComponent();
  }

  public PrintProtocolView(PrintProtocolViewModel vm)
  {
    // One instance serves both as binding source and InitAsync target.
    DataContext = _vm = vm;
    InitializeComponent();
  }

  [FromRoute("requestId")]
  public int RequestId { get; set; }

  public void OnParametersSet()
  {
    // The discarded task lets this return before loading finishes.
    _ = InitAsync();
  }

  private async Task InitAsync()
  {
    await _vm.InitAsync(RequestId);
  }
}
