/*
 * Avalonia view routed at "/request/get"; the parameterless constructor runs a design-time guard
 * before loading XAML, while the other binds the injected view model as DataContext.
 */
using ValleTra.Routing;
using Avalonia.Controls;
using ZALBERIO.ViewModels.Request.Create;
using Avalonia.LogicalTree;

namespace ZALBERIO.Views.Request.Create;

[Route("/request/get")]
public partial class CreateRequestView : UserControl
{
    private readonly CreateRequestViewModel _vm;

    public CreateRequestView()
    {
        Guard.ThrowHelper.EnsureDesignTime();
     
        InitializeComponent();
    }

    public CreateRequestView(CreateRequestViewModel vm)
    {
        // The view model is assigned before InitializeComponent, so XAML bindings resolve against
        // it as soon as the markup loads.
        DataContext = _vm = vm;
        InitializeComponent();
    }
}
