/*
 * Shows the screen for saving an issued certificate for the request whose id the route supplies.
 * OnParametersSet starts loading that request into the view model, and on Loaded the view passes
 * its native window handle to the view model, then runs its auto-run plugins.
 */
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Interactivity;
using Avalonia.Platform;
using ValleTra.Abstractions.Navigation;
using ValleTra.Routing;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.Request.Save;

namespace ZALBERIO.Views.Request.Save;

[Route("/request/{requestId:int}/saveCert")]
public partial class SaveIssuedCertificateView : UserControl, IRoutable
{
    private readonly SaveIssuedCertificateViewModel _vm;
    [FromRoute("requestId")]
    public int RequestId { get; set; }

    public SaveIssuedCertificateView()
    {
        ThrowHelper.EnsureDesignTime();
        InitializeComponent();
    }

    
    public SaveIssuedCertificateView(SaveIssuedCertificateViewModel vm)
    {
        // One instance serves as both the binding source and _vm, which the handlers below use.
        DataContext = _vm = vm;
        InitializeComponent();
        Loaded += SaveIssuedCertificateView_Loaded;
    }

    private async void SaveIssuedCertificateView_Loaded(object? sender, RoutedEventArgs e)
    {
        var topLevel = TopLevel.GetTopLevel(this);
        var platformHandle = topLevel?.TryGetPlatformHandle();
        // With no top level or platform handle, WindowHwnd is left unchanged.
        if (platformHandle is not null)
        {
            _vm.WindowHwnd = platformHandle.Handle;
        }

        try
        {
            await _vm.ExecuteAutoRunPluginsAsync();
        }
        catch (Exception)
        {
        }
    }

    public void OnParametersSet()
    {
        // Init is not awaited, so this method returns before InitAsync finishes.
        _ = Init();
    }

    protected async Task Init()
    {
        await _vm.InitAsync(RequestId);
    }
}
