/*
 * Presents certificate revocation at its route, exposing the injected view model as DataContext
 * and clearing its PreventValidation flag once the control has loaded at runtime.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using ValleTra.Routing;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.ClientCertificate.Revocation;

namespace ZALBERIO.Views.ClientCertificate.Revocation;

[Route("/clientCertificate/revocation")]
public partial class CertificateRevocationView : UserControl
{
    private readonly CertificateRevocationViewModel _vm;

    public CertificateRevocationView()
    {
        ThrowHelper.EnsureDesignTime();
        InitializeComponent();
    }

    public CertificateRevocationView(CertificateRevocationViewModel viewModel)
    {
        // DataContext is set before InitializeComponent, so the markup's bindings load against
        // this view model.
        DataContext = _vm = viewModel;
        InitializeComponent();
    }

    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);
        // The parameterless designer constructor never assigns _vm, so returning here keeps the
        // next line from dereferencing null.
        if (Design.IsDesignMode) return;
        _vm.PreventValidation = false;
    }
}
