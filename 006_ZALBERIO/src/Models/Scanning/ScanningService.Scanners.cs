/*
 * Finds WIA scanners and scans one page from a chosen one. GetScanners wraps each scanner-type
 * DeviceInfo in a ScannerDevice. ScanOnePageAsync casts the IScannerDevice back to ScannerDevice
 * to reach its WIA device, writes the scan settings to the device's item through SetProperty,
 * transfers the page as JPEG and wraps the bytes in a ScanResult. The blocking COM work runs on a
 * thread-pool thread, and COM failures drive a retry loop that ends in HandleCOMException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ZALBERIO.Abstractions.Models.Attachments;
using Microsoft.Extensions.Logging;
using WIA;
using ImageFile = WIA.ImageFile;

namespace ZALBERIO.Models.Scanning;

public partial class ScanningService
{
    // WIA item property IDs (WIA_IPS_*).
    private const int WIA_HORIZONTAL_RESOLUTION = 6147;
    private const int WIA_VERTICAL_RESOLUTION = 6148;
    private const int WIA_HORIZONTAL_START_POSITION = 6149;
    private const int WIA_VERTICAL_START_POSITION = 6150;
    private const int WIA_HORIZONTAL_EXTENT = 6151;
    private const int WIA_VERTICAL_EXTENT = 6152;
    private const int WIA_BRIGHTNESS = 6154;
    private const int WIA_CONTRAST = 6155;
    private const int WIA_ROTATION = 6157;

    /// <summary>
    /// The WIA scanners present now, named by their Name property.
    /// </summary>
    public List<IScannerDevice> GetScanners()
    {
        List<IScannerDevice> scanners = new();
        // A new DeviceManager is created on each call, so the list reflects the devices connected
        // at that moment, and devices of any other WIA type are skipped.
        foreach (DeviceInfo info in new DeviceManager().DeviceInfos)
        {
            if (info.Type == WiaDeviceType.ScannerDeviceType)
            {
                scanners.Add(new ScannerDevice(info.Properties["Name"].Value.ToString()!, info));
            }
        }

        _logger.LogDebug("Found {ScannersCount} scanners", scanners.Count);
        return scanners;
    }

    /// <summary>
    /// Scans one A4 page at 300 DPI as JPEG, unless the properties say otherwise. A WIA failure is
    /// tried again up to TRY_COUNT times and then returned as a failed ScanResult.
    /// </summary>
    public async Task<ScanResult?> ScanOnePageAsync(IScannerDevice scanner, ScannerProperties? properties = null)
    {
        properties ??= ScannerProperties.Default;
        _logger.LogInformation("Scanning one page on scanner {ScannerName}", scanner.Name);

        // The loop has no exit condition and ends only through a return, either of a scan or of
        // HandleCOMException. If TRY_COUNT is 3, attempts 1 and 2 log a warning and retry, and
        // attempt 3 returns the handled failure. Exceptions other than COMException are not caught
        // and reach the caller.
        for (int attempt = 1; ; attempt++)
        {
            try
            {
                return await Task.Run(() =>
                {
                    // The scanner must be a ScannerDevice of the kind GetScanners creates; any
                    // other IScannerDevice throws InvalidCastException, which the retry loop does
                    // not catch. WIA collections start at index 1, so Items[1] is the device's
                    // first item.
                    var item = ((ScannerDevice)scanner).GetDevice().Items[1];
                    SetProperty(item.Properties, WIA_HORIZONTAL_RESOLUTION, properties.HorizontalResolution ?? DPI);
                    SetProperty(item.Properties, WIA_VERTICAL_RESOLUTION, properties.VerticalResolution ?? DPI);
                    SetProperty(item.Properties, WIA_HORIZONTAL_START_POSITION, properties.HorizontalStartPosition ?? 0);
                    SetProperty(item.Properties, WIA_VERTICAL_START_POSITION, properties.VerticalStartPosition ?? 0);
                    SetProperty(item.Properties, WIA_HORIZONTAL_EXTENT, properties.HorizontalExtent ?? PIXEL_WIDTH);
                    SetProperty(item.Properties, WIA_VERTICAL_EXTENT, properties.VerticalExtent ?? PIXEL_HEIGHT);
                    // Brightness, contrast and rotation have no fallback value here, so when
                    // properties leaves them unset the scanner keeps its own settings.
                    SetProperty(item.Properties, WIA_BRIGHTNESS, properties.Brightness);
                    SetProperty(item.Properties, WIA_CONTRAST, properties.Contrast);
                    SetProperty(item.Properties, WIA_ROTATION, properties.Rotation);
                    item.Properties.PrintProps();

                    var image = (ImageFile)item.Transfer(WIA_FORMAT_ID_JPEG);
                    return new ScanResult(image.FileData.BinaryData);
                });
            }
            catch (COMException ex) when (attempt < TRY_COUNT)
            {
                _logger.LogWarning(ex, "Scanning attempt {Attempt} failed, trying again", attempt);
            }
            catch (COMException ex)
            {
                _logger.LogError(ex, "Scanning failed");
                return HandleCOMException(ex);
            }
        }
    }

    /// <summary>
    /// A null value leaves the scanner's own setting.
    /// </summary>
    private static void SetProperty(WIA.Properties properties, int propertyId, int? value)
    {
        if (value is not null)
        {
            // WIA properties are looked up by the ID written as a string, so the horizontal
            // resolution ID 6147 becomes "6147".
            properties[propertyId.ToString()].Value = value.Value;
        }
    }
}

internal static partial class ImageHelper
{
    public static void PrintProp(this WIA.Properties props, string name)
    {
        // Debug.WriteLine is compiled only into builds that define DEBUG, so this output does not
        // appear in release builds.
        System.Diagnostics.Debug.WriteLine($"{name}: {props[name].Value}");
    }
}
