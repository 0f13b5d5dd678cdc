// Stand-in for WIA.ImageFile, Vector and FormatID (Windows Image Acquisition): a scanned image and
// its encoded bytes.
namespace WIA;

public class ImageFile(byte[] data, int width, int height, double horizontalResolution, double verticalResolution, string formatId)
{
    public Vector FileData { get; } = new(data);

    public int Width { get; } = width;

    public int Height { get; } = height;

    public double HorizontalResolution { get; } = horizontalResolution;

    public double VerticalResolution { get; } = verticalResolution;

    public string FormatID { get; } = formatId;

    /// <summary>
    /// Every format except JPEG, BMP included, gives "png" in this stub, whereas WIA gives the
    /// format's own extension, such as "bmp".
    /// </summary>
    public string FileExtension => FormatID == WIA.FormatID.wiaFormatJPEG ? "jpg" : "png";
}

public class Vector(byte[] data)
{
    public byte[] BinaryData { get; } = data;
}

public static class FormatID
{
    public const string wiaFormatBMP = "{B96B3CAB-0728-11D3-9D7B-0000F81EF32E}";
    public const string wiaFormatPNG = "{B96B3CAF-0728-11D3-9D7B-0000F81EF32E}";
    public const string wiaFormatJPEG = "{B96B3CAE-0728-11D3-9D7B-0000F81EF32E}";
}
