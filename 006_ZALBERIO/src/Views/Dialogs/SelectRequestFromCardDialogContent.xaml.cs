/*
 * Shows a list of certificate requests for a card and returns the chosen one through the Close
 * callback. The runtime constructor fills the list, the card number and the button captions, and
 * keeps Select disabled until a selection arrives. Select passes the selected item to Close and
 * Cancel passes null, so a null result means no pick.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using ValleTra.Abstractions.Dialogs;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Guard;

namespace ZALBERIO.Views.Dialogs;

public partial class SelectRequestFromCardDialogContent : UserControl, IDialog
{

    public SelectRequestFromCardDialogContent()
    {
        ThrowHelper.EnsureDesignTime();
        
        InitializeComponent();

        // Two hard-coded sample requests give the list something to show when the dialog is built
        // without arguments.
        RequestList.ItemsSource = (RequestModel[])
        [
            new RequestModel()
            {
                MasterRequest = new CertificateRequestModel("PKCS10", null)
                {
                    KeyInfo = new PrivateKeyInfo(2048, "OID", "ALG", KeyType.DORTELOR),
                    RequestInfo = new UnsentCaRequest()
                },
                CertificateProfile = Profile.OZPO,
                CommonName = "Test Testovič"
            },
            new RequestModel()
            {
                MasterRequest = new CertificateRequestModel("PKCS10", null)
                {
                    KeyInfo = new PrivateKeyInfo(384, "OID", "ALG", KeyType.RSA),
                    RequestInfo = new UnsentCaRequest()
                },
                CertificateProfile = Profile.OZPO,
                CommonName = "John Wick"
            },
        ];
    }

    public SelectRequestFromCardDialogContent(IEnumerable<RequestModel> requests, string cardNumber, string cancelButtonContent, string selectButtonContent)
    {
        InitializeComponent();

        RequestList.ItemsSource = requests;
        CardNumberTextBlock.Text = cardNumber;
        
        CancelButton.Content = cancelButtonContent;
        SelectButton.Content = selectButtonContent;
        
        // Select stays disabled until SelectionChanged reports an item, so it is not offered
        // before anything is chosen.
        SelectButton.IsEnabled = false;
    }

    /// <summary>
    /// Required, so whoever creates the dialog must set it in an object initializer; both button
    /// handlers call it.
    /// </summary>
    public required CloseDialogCallback Close { get; set; }

    private void ListBox_SelectionChanged(object? sender, SelectionChangedEventArgs e)
    {
        if(RequestList.SelectedItem is not null)
            SelectButton.IsEnabled = true;
    }

    private void ButtonSelect_Click(object? sender, RoutedEventArgs e)
    {
        Close(RequestList.SelectedItem);
    }

    private void ButtonCancel_Click(object? sender, RoutedEventArgs e)
    {
        Close(null);
    }
}
