/*
 * Avalonia view that uses its injected view model as the data context. Outside design mode, each
 * time it is attached to the visual tree it resets the view defaults, refreshes the login-session
 * state and then loads the certificates. It disposes the view model when detached.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.Settings.CertificateManagement;
using ValleTra.Routing;

namespace ZALBERIO.Views.Settings.CertificateManagement;

[Route("/settings/certificates")]
public partial class CertificateManagementView : UserControl
{
    private readonly CertificateManagementViewModel _vm;

    public CertificateManagementView() 
    {
        ThrowHelper.EnsureDesignTime();
        InitializeComponent();
    }

    public CertificateManagementView(CertificateManagementViewModel vm)
    {
        DataContext = _vm = vm;
        InitializeComponent();
    }

    protected override async void OnAttachedToVisualTree(VisualTreeAttachmentEventArgs e)
    {
        // The parameterless designer constructor leaves _vm unset, so design mode must return
        // before any view-model call.
        if (Design.IsDesignMode) return;
        base.OnAttachedToVisualTree(e);
        _vm.SetViewDefaults();
        _vm.LoginSessionChanged(this, EventArgs.Empty);
        await _vm.LoadCertificatesAsync();
    }
    
    protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
    {
        base.OnDetachedFromVisualTree(e);
        _vm.Dispose();
    }
}
