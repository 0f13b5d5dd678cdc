/*
 * Shows a three-way choice: the electronic, paper and cancel buttons set DialogResult to true,
 * false or null, then invoke the Close callback.
 */
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Interactivity;
using ValleTra.Abstractions.Dialogs;

namespace ZALBERIO.Views.Dialogs;
public partial class SelectIssueMethodDialog : UserControl, IDialog
{    public SelectIssueMethodDialog()
    {
        // The named buttons are populated here, so handlers must attach afterwards.
        InitializeComponent();
        btnPaper.Click += BtnPaper_Click;
        btnElectronic.Click += BtnElectronic_Click;
        btnCancel.Click += BtnCancel_Click;
    }

    public bool? DialogResult { get; set; }
    public required CloseDialogCallback Close { get; set; }

    private void BtnElectronic_Click(object? sender, RoutedEventArgs e)
    {
        DialogResult = true;
        // The result is set before closing so the caller can read it.
        Close.Invoke(null);
    }

    private void BtnPaper_Click(object? sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close.Invoke(null);
    }

    private void BtnCancel_Click(object? sender, RoutedEventArgs e)
    {
        DialogResult = null;
        Close.Invoke(null);
    }
}
