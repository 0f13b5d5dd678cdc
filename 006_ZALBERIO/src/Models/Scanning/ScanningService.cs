/*
 * Turns scanned page images into one PDF. The images go into a temporary HTML page, which a
 * WebView2 on an invisible WinForms form loads and prints to a PDF stream. MergeImagesIntoPdfAsync
 * runs CreateHtmlFile, then CreateForms, which must finish before CoreWebView2 is touched, then
 * navigation, printing and Dispose. Dispose tears down the form and WebView and deletes the HTML
 * file. HandleCOMException maps WIA COM errors to a ScanResult, and ImageHelper adds extensions
 * for WIA images and properties.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using Avalonia.Controls;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Attachments;
using ZALBERIO.Abstractions.Services.Attachments;
using Microsoft.Extensions.Logging;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using SysDrawing = System.Drawing;
using WindowsForms = System.Windows.Forms;

using WIA;
using FormatID = WIA.FormatID;
using ImageFile = WIA.ImageFile;
using Property = WIA.Property;

namespace ZALBERIO.Models.Scanning;

public partial class ScanningService(
    ILogger<ScanningService> logger,
    IFileProvider fileProvider)
    : NativeControlHost, IScanningService
{
    private readonly ILogger<ScanningService> _logger = logger;
    private readonly IFileProvider _fileProvider = fileProvider;
    private WindowsForms.Form _hiddenForm;
    private WebView2 _webView;
    
    private const int TRY_COUNT = 3;
    private const string WIA_FORMAT_ID_JPEG = "{B96B3CAE-0728-11D3-9D7B-0000F81EF32E}";
    private const int DPI = 300;
    private const double INCH_HEIGHT = 11.69; // in inches
    private const double INCH_WIDTH = 8.27; // in inches
    /// <summary>
    /// At 300 DPI the pixel sizes follow from the inch sizes: 8.27 × 300 = 2481 and 11.69 × 300 =
    /// 3507.
    /// </summary>
    private const int PIXEL_HEIGHT = 3507; // in pixels
    private const int PIXEL_WIDTH = 2481; // in pixels
    
    #region public methods

    public async Task<AttachmentFile> MergeImagesIntoPdfAsync(IEnumerable<byte[]> images)
    {
        _logger.LogInformation("Converting scanned images to pdf");
        var htmlFile = CreateHtmlFile(images);
        await CreateForms();
        _logger.LogDebug("Navigating webView: {0}", htmlFile.FullName);

        // The handler is attached before Navigate so a quick completion can't be missed, and it is
        // detached after the await so a later navigation can't call SetResult a second time, which
        // would throw.
        var navigationCompletion = new TaskCompletionSource();
        void OnNavigationCompleted(object s, CoreWebView2NavigationCompletedEventArgs e) => navigationCompletion.SetResult();
        _webView.NavigationCompleted += OnNavigationCompleted;
        _webView.CoreWebView2.Navigate(htmlFile.FullName);
        await navigationCompletion.Task;
        _webView.NavigationCompleted -= OnNavigationCompleted;
                
        // Zero margins and a page of INCH_WIDTH by INCH_HEIGHT let each full-width img span the
        // page with no border.
        var printSettings = _webView.CoreWebView2.Environment.CreatePrintSettings();
        printSettings.MarginBottom = 0;
        printSettings.MarginTop = 0;
        printSettings.MarginLeft = 0;
        printSettings.MarginRight = 0;
        printSettings.Orientation = CoreWebView2PrintOrientation.Portrait;
        printSettings.PageHeight = INCH_HEIGHT;
        printSettings.PageWidth = INCH_WIDTH;

        _logger.LogDebug("Printing content of webView to pdf");
        using var pdfStream = await _webView.CoreWebView2.PrintToPdfStreamAsync(printSettings);
        // The hidden form and temporary HTML file are released right after printing and before the
        // null check, so both the null and the success path clean them up.
        Dispose(htmlFile);
        
        if (pdfStream == null)
        {
            _logger.LogError("Stream is null after priting to pdf");
            return null;
        }
        
        _logger.LogDebug("Converting pdf stream to byte array");
        var mStream = new MemoryStream();
        pdfStream.CopyTo(mStream);
        
        return new AttachmentFile("scannedDocument", ".pdf", mStream.ToArray());
    }

    #endregion
    
    #region private methods
    
    /// <summary>
    /// Starts from ConnectionFailed and checks the message for each listed code in turn; the first
    /// code found decides the type, and a message with none of them keeps ConnectionFailed. The
    /// message itself always goes into the result.
    /// </summary>
    private ScanResult HandleCOMException(COMException ex)
    {
        var type = ScanErrorType.ConnectionFailed;

        // source: WIA Error Codes - Code 32- Windows applications according to Microsoft Visual C# and Visual C++
        if (ex.Message.IndexOf("0x80210006") >= 0)
        {
            type = ScanErrorType.CannotCommunicate;
        }
        else if (ex.Message.IndexOf("0x8021006D") >= 0)
        {
            type = ScanErrorType.PaperJam;
        }
        else if (ex.Message.IndexOf("0x8021000A") >= 0)
        {
            type = ScanErrorType.ScanningInProgress;
        }
        else if (ex.Message.IndexOf("0x8021000E") >= 0)
        {
            type = ScanErrorType.DeviceOffline;
        }
        else if (ex.Message.IndexOf("0x80210001") >= 0)
        {
            type = ScanErrorType.UnexpectedError;
        }
        else if (ex.Message.IndexOf("0x80210015") >= 0)
        {
            type = ScanErrorType.NoPaper;
        }
        else if (ex.Message.IndexOf("0x80210064") >= 0)
        {
            type = ScanErrorType.ColorProblem;
        }
        
        return new ScanResult(ex.Message, type);
    }
    
    /// <summary>
    /// Creates html file from byte array of scanned images
    /// </summary>
    /// <returns><see cref="FileInfo"/></returns>
    private FileInfo CreateHtmlFile(IEnumerable<byte[]> images)
    {
        _logger.LogInformation("Creating html file from scanned images");
        StringBuilder content = new();
        content.Append("<!DOCTYPE html><html><body>");       

        // Images are appended in enumeration order, each as a full-width img, so the PDF keeps
        // that page order; an empty sequence gives an empty body. The data URI always declares
        // JPEG, whatever the bytes are.
        foreach (var image in images)
        {
            var imageBase64 = Convert.ToBase64String(image);
            
            content.Append("<img style=\"width:100%\" src=\"data:image/jpeg;base64,");
            content.Append(imageBase64);
            content.Append("\" />");
        }
        
        content.Append("</body></html>");
        
        return _fileProvider.WriteTemporaryFile(".html", content.ToString());
    }

    /// <summary>
    /// MemberNotNull tells nullable analysis that both fields are set once this completes. Each
    /// call builds a new form and WebView.
    /// </summary>
    [MemberNotNull(nameof(_hiddenForm), nameof(_webView))]
    private async Task CreateForms()
    {
        _logger.LogInformation("Creating form and webView for conversion of scanned images to pdf");

        // Zero size and zero opacity keep the form invisible while still giving the WebView2
        // control a window to live in.
        _hiddenForm = new WindowsForms.Form
        {
            TopLevel = true,
            TopMost = true,
            ShowInTaskbar = false,
            FormBorderStyle = WindowsForms.FormBorderStyle.None,
            StartPosition = WindowsForms.FormStartPosition.CenterScreen,
            Width = 0,
            Height = 0,
            Opacity = 0
        };
        _webView = new WebView2 { Dock = WindowsForms.DockStyle.Fill };
        _hiddenForm.Controls.Add(_webView);
        // CoreWebView2 is only usable after this completes; without it the Navigate call in
        // MergeImagesIntoPdfAsync would have no core object.
        await _webView.EnsureCoreWebView2Async();
        _hiddenForm.Show();

    }
    
    /// <summary>
    /// The null-conditional calls tolerate fields that were never assigned; the WebView is disposed
    /// before its parent form is closed and disposed.
    /// </summary>
    private void Dispose(FileInfo htmlFile)
    {
        _logger.LogDebug("Disposing after pdf conversion");
        _webView?.Dispose();
        _hiddenForm?.Close();
        _hiddenForm?.Dispose();
        _fileProvider.DeleteFile(htmlFile.FullName);
    }
    
    #endregion
}

internal static partial class ImageHelper
{
    /// <summary>
    /// Redraws the WIA image's encoded bytes onto a new 32-bit ARGB bitmap of the same pixel size,
    /// cleared to white first, so transparent areas come out white. The stream, decoded image and
    /// Graphics are disposed on return, while the returned bitmap belongs to the caller.
    /// </summary>
    public static SysDrawing.Bitmap ToBitmap(this ImageFile image)
    {
        byte[] imageBytes = image.FileData.BinaryData;
        var bitmap = new SysDrawing.Bitmap(image.Width, image.Height, SysDrawing.Imaging.PixelFormat.Format32bppArgb);

        using (System.IO.MemoryStream Byte_To_Image_Stream = new System.IO.MemoryStream(imageBytes))
        {
            using (SysDrawing.Image Image_From_Stream = SysDrawing.Image.FromStream(Byte_To_Image_Stream))
            {
                using (SysDrawing.Graphics GFX = SysDrawing.Graphics.FromImage(bitmap))
                {
                    GFX.Clear(SysDrawing.Color.White);
                    GFX.PageUnit = SysDrawing.GraphicsUnit.Pixel;
                    GFX.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    GFX.DrawImage(Image_From_Stream, new SysDrawing.Rectangle(0, 0, image.Width, image.Height));
                    return bitmap;
                }
            }
        }
    }
    
    /// <summary>
    /// Hands each property's name to PrintProp, skipping read-only ones when onlyWriteable is true.
    /// </summary>
    public static void PrintProps(this WIA.Properties props, bool onlyWriteable = false)
    {
        foreach (WIA.Property prop in props)
        {
            if (onlyWriteable && prop.IsReadOnly)
            {
                continue;
            }
            
            PrintProp(props, prop.Name);
        }
    }
}
