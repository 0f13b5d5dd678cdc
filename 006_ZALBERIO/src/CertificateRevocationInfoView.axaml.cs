/*
 * Displays certificate revocation details for a route carrying the certificate in the path and its
 * type, revocation password and reason in the query. The router fills the four bound properties,
 * then OnParametersSet decodes them and hands them to the view model's Init.
 */
using System.Web;
using Avalonia.Controls;
using Avalonia.Interactivity;
using ELRIVO;
using ValleTra.Abstractions.Navigation;
using ValleTra.Routing;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.ClientCertificate.Revocation;

namespace ZALBERIO;

[Route("/clientCertificate/revocation/{pem}?type={type}&revocationPassword={revocationPassword}&reason={reason}")]
public partial class CertificateRevocationInfoView : UserControl, IRoutable
{
    private readonly CertificateRevocationInfoViewModel? _vm;

    /// <summary>
    /// Parameterless constructor leaves _vm null and first calls ThrowHelper.EnsureDesignTime.
    /// </summary>
    public CertificateRevocationInfoView()
    {
        ThrowHelper.EnsureDesignTime();
        InitializeComponent();
    }

    public CertificateRevocationInfoView(CertificateRevocationInfoViewModel viewModel)
    {
        // DataContext and _vm get the same instance, so bindings show what Init prepares.
        DataContext = _vm = viewModel;

        InitializeComponent();
    }

    [FromRoute("pem")]
    public string CertificatePemBase64Url { get; set; } = "";

    [FromQuery("type", null)]
    public CertificateType? CertificateType { get; set; }

    [FromQuery("revocationPassword", "")]
    public string RevocationPassword { get; set; } = "";

    [FromQuery("reason", null)]
    public CertificateRevocationReason? RevocationReason { get; set; }

    public void OnParametersSet()
    {
        // The path segment is Base64Url text and is decoded back to a string before use.
        var base64 = Base64Url
            .Parse(CertificatePemBase64Url.OrThrow(null, nameof(CertificatePemBase64Url)))
            .ToString(urlDecode: true);

        // Needs the view-model constructor; type and reason go through OrThrow, and the password
        // is URL-decoded.
        _vm!.Init(
            base64,
            CertificateType.OrThrow(null, nameof(CertificateType)),
            HttpUtility.UrlDecode(RevocationPassword),
            RevocationReason.OrThrow(null, nameof(RevocationReason)));
    }
}
