/*
 * Dialog body that shows a list of smart cards and closes with the chosen card, or with null on
 * cancel. The parameterless constructor fills the controls with fixed sample text and cards. The
 * other constructor takes the cards and texts from the caller. Close is required, so whoever
 * creates the dialog must set it, and both buttons report through it.
 */
using System.Collections.Generic;
using Avalonia.Controls;
using Avalonia.Interactivity;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Routing;
using ZALBERIO.Abstractions.Models.SmartCards;
using ZALBERIO.Guard;

namespace ZALBERIO.Views.Dialogs;

public partial class SelectSmartCardDialogContent : UserControl, IDialog
{
    public SelectSmartCardDialogContent()
    {
        ThrowHelper.EnsureDesignTime();
        
        InitializeComponent();

        TitleTextBlock.Text = "Titulek";
        MessageTextBlock.IsVisible = true;
        MessageTextBlock.Text = "Zprávička";
        CancelButton.Content = "Zrušit";
        ConfirmButton.Content = "Lets gooooo";

        List.ItemsSource = new List<NamedSmartCard>
        {
            new NamedSmartCard("Demo Starcos 3", "9203 5500 0000 0529", "Alcor Micro USB Smart Card Reader 0"),
            new NamedSmartCard("Jméno 1", "123456790", "Čtečka 2"),
            new NamedSmartCard("Jméno 2", "123456791", "Čtečka 3"),
        };
    }

    public SelectSmartCardDialogContent(IReadOnlyList<NamedSmartCard> smartCards, string title, string message, 
        string cancelButtonText, string confirmButtonText)
    {
        InitializeComponent();

        TitleTextBlock.Text = title;
        MessageTextBlock.IsVisible = !message.IsNullOrEmpty();
        MessageTextBlock.Text = message;
        CancelButton.Content = cancelButtonText;
        ConfirmButton.Content = confirmButtonText;

        List.ItemsSource = smartCards;
        // Confirm starts disabled, and ListBox_SelectionChanged enables it once an item is
        // selected.
        ConfirmButton.IsEnabled = false;
    }
    
    public required CloseDialogCallback Close { get; set; }
    
    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        // Passing null gives the caller the cancel result rather than a card.
        Close(null);
    }

    private void ConfirmButton_Click(object sender, RoutedEventArgs e)
    {
        // Passes the selected list item as the dialog result.
        Close(List.SelectedItem);
    }
    
    private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // This only enables Confirm, so clearing the selection later leaves it enabled.
        if (List.SelectedItem != null)
        {
            ConfirmButton.IsEnabled = true;
        }
    }
}
