// Stand-in for WIA.DeviceInfo, Device and Item (Windows Image Acquisition): a scanner with one
// flatbed item of A4 size (8.27 x 11.69 inches). A transfer gives a blank white page at the item's
// resolution and extent.
using System.Runtime.InteropServices;
using SkiaSharp;

namespace WIA;

public class DeviceInfo
{
    internal DeviceInfo(string deviceId)
    {
        DeviceID = deviceId;
        Properties = new Properties([new Property(WiaProperty.Name, "Name", deviceId, true)]);
    }

    public string DeviceID { get; }

    public WiaDeviceType Type => WiaDeviceType.ScannerDeviceType;

    public Properties Properties { get; }

    /// <summary>Fails with WIA_ERROR_OFFLINE when the scanner's folder is gone.</summary>
    public Device Connect()
    {
        if (!Directory.Exists(Path.Combine(DeviceManager.Root, DeviceID)))
            throw new COMException($"Exception from HRESULT: 0x80210005 ({DeviceID} is offline)", unchecked((int)0x80210005));
        return new Device(DeviceID, Properties);
    }
}

public class Device
{
    internal Device(string deviceId, Properties properties)
    {
        DeviceID = deviceId;
        Properties = properties;
        Items = new Items([new Item()]);
    }

    public string DeviceID { get; }

    public Properties Properties { get; }

    public Items Items { get; }
}

public class Items(IReadOnlyList<Item> items) : WiaCollection<Item>(items);

public class Item
{
    private const double BedWidthInches = 8.27;
    private const double BedHeightInches = 11.69;

    public Item()
    {
        Properties = new Properties(
        [
            new Property(WiaProperty.HorizontalResolution, "Horizontal Resolution", 300, false),
            new Property(WiaProperty.VerticalResolution, "Vertical Resolution", 300, false),
            new Property(WiaProperty.HorizontalStartPosition, "Horizontal Start Position", 0, false),
            new Property(WiaProperty.VerticalStartPosition, "Vertical Start Position", 0, false),
            new Property(WiaProperty.HorizontalExtent, "Horizontal Extent", (int)(BedWidthInches * 300), false),
            new Property(WiaProperty.VerticalExtent, "Vertical Extent", (int)(BedHeightInches * 300), false),
        ]);
    }

    public Properties Properties { get; }

    /// <summary>
    /// Scans a blank white page: the extent in pixels, cut to the bed at the set resolution.
    /// JPEG, PNG and BMP are given as JPEG, PNG and PNG data.
    /// </summary>
    public object Transfer(string formatId)
    {
        var xDpi = Convert.ToInt32(Properties[WiaProperty.HorizontalResolution].Value);
        var yDpi = Convert.ToInt32(Properties[WiaProperty.VerticalResolution].Value);
        var width = Math.Min(Convert.ToInt32(Properties[WiaProperty.HorizontalExtent].Value),
            (int)(BedWidthInches * xDpi) - Convert.ToInt32(Properties[WiaProperty.HorizontalStartPosition].Value));
        var height = Math.Min(Convert.ToInt32(Properties[WiaProperty.VerticalExtent].Value),
            (int)(BedHeightInches * yDpi) - Convert.ToInt32(Properties[WiaProperty.VerticalStartPosition].Value));
        if (width <= 0 || height <= 0)
            throw new COMException("Exception from HRESULT: 0x80070057 (the scan area is empty)", unchecked((int)0x80070057));

        var format = string.Equals(formatId, FormatID.wiaFormatJPEG, StringComparison.OrdinalIgnoreCase)
            ? SKEncodedImageFormat.Jpeg
            : SKEncodedImageFormat.Png;
        using var bitmap = new SKBitmap(width, height, SKColorType.Rgba8888, SKAlphaType.Opaque);
        bitmap.Erase(SKColors.White);
        using var data = bitmap.Encode(format, 90);
        return new ImageFile(data.ToArray(), width, height, xDpi, yDpi,
            format == SKEncodedImageFormat.Jpeg ? FormatID.wiaFormatJPEG : FormatID.wiaFormatPNG);
    }
}
