/*
 * Fills a dialog body with details of the commercial certificate in a certificate pair and reports
 * the user's answer through the Close callback. The host must assign Close before either button
 * can be clicked.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using ZALBERIO.Abstractions.Models.Security;
using ValleTra.Abstractions.Dialogs;

namespace ZALBERIO.Views.Dialogs;

public partial class LoginWithCertificateDialogContent : UserControl, IDialog
{
    public LoginWithCertificateDialogContent()
    {
        Guard.ThrowHelper.EnsureDesignTime();
        InitializeComponent();
    }

    public LoginWithCertificateDialogContent(CertificatePair cert)
    {
        InitializeComponent();
        Sn.Text = cert.CommercialCertificate.SerialNumberDec.SpaceOut();

        // Hidden first; the null-conditional skips the lambda when the card number is null, so
        // only a non-null value makes this row visible.
        Card.IsVisible = false;
        Card.Text = cert.CommercialCertificate.CardNumber?.Let(x =>
        {
            Card.IsVisible = true;
            return x.SpaceOut();
        });

        // The organization row follows the same rule: it is shown only when the organization is
        // non-null.
        Org.IsVisible = false;
        Org.Text = cert.CommercialCertificate.Organization?.Let(x =>
        {
            Org.IsVisible = true;
            return x;
        });

        CommonName.Text = cert.CommercialCertificate.CommonName;
        NotBefore.Text  = cert.CommercialCertificate.NotBefore.ToShortDateString();
        NotAfter.Text   = cert.CommercialCertificate.NotAfter.ToShortDateString();
    }

    public CloseDialogCallback Close { get; set; }

    private void Button_Click(object? sender, RoutedEventArgs e)
    {
        // Reports true to the host; the other handler reports false.
        Close(true);
    }

    private void Button_Click_1(object? sender, RoutedEventArgs e)
    {
        Close(false);
    }
}
