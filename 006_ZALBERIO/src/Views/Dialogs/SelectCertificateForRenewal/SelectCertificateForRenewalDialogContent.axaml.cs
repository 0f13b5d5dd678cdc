using System.CodeDom.Compiler;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Security;
using ValleTra.Abstractions.Dialogs;

namespace ZALBERIO.Views.Dialogs.SelectCertificateForRenewal;

public partial class SelectCertificateForRenewalDialogContent : UserControl, IDialog
{
    public SelectCertificateForRenewalDialogContent()
    {
        Guard.ThrowHelper.EnsureDesignTime();
        
        InitializeComponent();

        Items.ItemsSource = new[]
        {
            new CertificateViewModel
            {
                CommonName = "1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16",
                SerialNumber = "123456 789123",
                IsQualified = true,
                DaysLeft = "365 dnů"
            },
        };
    }
    
    public SelectCertificateForRenewalDialogContent(
        IEnumerable<(TalnevoCertificate last, TalnevoCertificate? renewal)> certificates, 
        string title,
        string message,
        string renewButtonText,
        string initialRequestButtonText)
    {
        InitializeComponent();

        TitleTextBlock.Text = title;
        SubtitleTextBlock.Text = message;
        SubtitleTextBlock.Opacity = message.IsNullOrEmpty() ? 0 : 1;
        
        RenewButton.Content = renewButtonText;
        RenewButton.IsEnabled = false;
        
        FirstRequestButton.Content = initialRequestButtonText;
        
        Items.ItemsSource = certificates
            .Select(x => new CertificateViewModel(x, DateTime.Now));

        Items.SelectionChanged += Items_SelectionChanged;
    }
    
    public required CloseDialogCallback Close { get; set; }
    
    private void Items_SelectionChanged(object? sender, SelectionChangedEventArgs e)
    {
        if (Items.SelectedItem is CertificateViewModel)
        {
            RenewButton.IsEnabled = true;
            return;
        }

        RenewButton.IsEnabled = false;
    }

    private void Button_Click(object? sender, RoutedEventArgs e)
    {
        Close(new CertificateRenewalDialogResult.InitialCertificate());
    }

    private void ContinueButton_Click(object? sender, RoutedEventArgs e)
    {
        if (Items.SelectedItem is CertificateViewModel certificateViewModel)
        {
            Close(new CertificateRenewalDialogResult.RenewCertificate(certificateViewModel.Certificate));
        }
    }

    private void Button_Click_1(object? sender, RoutedEventArgs e)
    {
        Close(new CertificateRenewalDialogResult.Cancelled());
    }
}
