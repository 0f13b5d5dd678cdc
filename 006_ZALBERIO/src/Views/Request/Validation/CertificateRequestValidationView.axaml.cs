/*
 * Screen for validating one certificate request, reached by a route carrying the request id. Both
 * constructors bind a view model as DataContext; the injected one is initialised with RequestId
 * once the control loads and disposed when the control leaves the logical tree.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using ValleTra.Routing;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.Request.Validation;

namespace ZALBERIO.Views.Request.Validation;

[Route("/request/{requestId:int}/validate")]
public partial class CertificateRequestValidationView : UserControl
{
    private readonly CertificateRequestValidationViewModel _vm;

    public CertificateRequestValidationView()
    {
        // Parameterless path for designers: it attaches no Loaded handler, so InitAsync never runs
        // here.
        ThrowHelper.EnsureDesignTime();
        DataContext = _vm = new CertificateRequestValidationViewModel();
        InitializeComponent();
    }

    public CertificateRequestValidationView(CertificateRequestValidationViewModel vm)
    {
        DataContext = _vm = vm;
        InitializeComponent();

        // Initialisation waits for Loaded because RequestId is still 0 inside the constructor and
        // is only set afterwards.
        Loaded += CertificateRequestValidationView_Loaded;
    }

    public async void CertificateRequestValidationView_Loaded(object? sender, RoutedEventArgs e)
    {
        await _vm.InitAsync(RequestId);
    }

    [FromRoute("requestId")]
    public int RequestId { get; set; }

    protected override void OnDetachedFromLogicalTree(LogicalTreeAttachmentEventArgs e)
    {
        base.OnDetachedFromLogicalTree(e);

        // Both constructors assign _vm, so it is never null here.
        _vm.Dispose();
    }
}
