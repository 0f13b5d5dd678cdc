/*
 * Routed Avalonia screen whose one constructor runs a design-time check and loads the layout,
 * while the other stores the given view model and binds it as the data context.
 */
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.ClientCertificate;
using ValleTra.Routing;

namespace ZALBERIO.Views.ClientCertificate;

[Route("/clientCertificate/screen/clientCertificate")]
public partial class ClientCertificateScreen : UserControl
{
    private readonly ClientCertificateScreenViewModel? _vm;
    

    public ClientCertificateScreen()
    {
        ThrowHelper.EnsureDesignTime();
        InitializeComponent();
    }
    
    public ClientCertificateScreen(ClientCertificateScreenViewModel viewModel)
    {
        _vm = viewModel;
        // Assigned before the layout loads, so the bindings built by InitializeComponent find the
        // view model from the start.
        DataContext = _vm;
        InitializeComponent(true);
    }
}
