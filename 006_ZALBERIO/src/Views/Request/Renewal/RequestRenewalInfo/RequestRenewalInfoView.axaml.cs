/*
 * Routed view that takes a request id from the URL and has its view model load data for that
 * request once route parameters are set.
 */
using System.Threading.Tasks;
using Avalonia.Controls;
using ValleTra.Abstractions.Navigation;
using ValleTra.Routing;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.Request.Renewal.RequestRenewalInfo;

namespace ZALBERIO.Views.Request.Renewal.RequestRenewalInfo;

[Route("/request/renewal/{requestId:int}/previousCertificateInfo")]
public partial class RequestRenewalInfoView : UserControl, IRoutable
{
	public RequestRenewalInfoView ()
	{
		ThrowHelper.EnsureDesignTime();
		
		InitializeComponent();
	}

	private readonly RequestRenewaInfoViewModel _vm;
	
	[FromRoute]
	public int RequestId { get; set; }
    
	public RequestRenewalInfoView (RequestRenewaInfoViewModel vm)
	{
		InitializeComponent();

		// Bindings and LoadRequest share this one view model instance.
		DataContext = _vm = vm;
	}
	
	public void OnParametersSet()
	{
		// The load is not awaited, so this returns before initialisation finishes.
		_ = LoadRequest();
	}

	private async Task LoadRequest()
    {
	    await _vm.InitAsync(RequestId);
    }
}
