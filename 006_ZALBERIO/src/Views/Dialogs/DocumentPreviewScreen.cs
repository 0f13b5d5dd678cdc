/*
 * Shows a document file in an embedded web view and reports the user's choice through two flags.
 * The constructor hides each label or button whose text is null or empty and stores the file. Web
 * view setup and navigation wait for the Loaded event. Confirm and cancel set Confirmed and close,
 * while print sets Printed and leaves the window open.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using System;
using System.IO;

namespace ZALBERIO.Views.Dialogs
{
    public partial class DocumentPreviewScreen : Window
    {
        private readonly FileInfo _fileInfo;

        /// <summary>
        /// Runs only the guard call, so no controls are initialized and _fileInfo stays null.
        /// </summary>
        public DocumentPreviewScreen()
        {
            Guard.ThrowHelper.EnsureDesignTime();

        }

        public DocumentPreviewScreen(
            string title,
            string message,
            string? printButtonContent,
            string? confirmButtonContent,
            string? rejectButtonContent,
            string? cancelButtonContent,
            FileInfo docPath)
        {
            InitializeComponent(true, true);
            ShowInTaskbar = true;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            _fileInfo = docPath;

            Title = title;

            confirmLabel.IsVisible = !message.IsNullOrEmpty();
            confirmLabel.Text = message;

            printButton.IsVisible = !printButtonContent.IsNullOrEmpty();
            printButton.Content = printButtonContent;

            confirmButton.IsVisible = !confirmButtonContent.IsNullOrEmpty();
            confirmButton.Content = confirmButtonContent;

            rejectButton.IsVisible = !rejectButtonContent.IsNullOrEmpty();
            rejectButton.Content = rejectButtonContent;

            cancelButton.IsVisible = !cancelButtonContent.IsNullOrEmpty();
            cancelButton.Content = cancelButtonContent;

            Loaded += OnLoaded;
        }

        private async void OnLoaded(object? sender, RoutedEventArgs e)
        {
            // Navigation happens only after initialization is awaited and the viewer restrictions
            // are applied.
            await webView.InitWebView();
            webView.SetTheme(false);
            webView.HidePdfPrintItems();
            webView.DisableContextMenu();
            webView.DisableKeyShortCuts();

            webView.Navigate(_fileInfo.FullName);
        }

        /// <summary>
        /// Stays false unless Confirm is clicked, so closing the window any other way reads as not
        /// confirmed.
        /// </summary>
        public bool Confirmed { get; set; }
        public bool Printed { get; set; }

        private void Confirm_Click(object? sender, RoutedEventArgs e)
        {
            Confirmed = true;
            Close();
        }

        private void Cancel_Click(object? sender, RoutedEventArgs e)
        {
            Confirmed = false;
            Close();
        }

        private async void Print_Click(object? sender, RoutedEventArgs e)
        {
            // Printed is set only after the script finishes, so an exception here leaves it false.
            await webView.PrintWithScript();

            Printed = true;
        }
    }
}
