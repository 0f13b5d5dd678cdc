// Stand-in for System.Drawing.Image/Bitmap (System.Drawing.Common): images held as SkiaSharp bitmaps.
using System.Drawing.Imaging;
using SkiaSharp;

namespace System.Drawing;

public abstract class Image : IDisposable
{
    internal SKBitmap Pixels { get; }

    private protected Image(SKBitmap pixels) => Pixels = pixels;

    public int Width => Pixels.Width;

    public int Height => Pixels.Height;

    /// <summary>Decodes an encoded image (JPEG, PNG, BMP, GIF, WebP).</summary>
    public static Image FromStream(Stream stream)
        => new Bitmap(SKBitmap.Decode(stream) ?? throw new ArgumentException("Parameter is not valid.", nameof(stream)));

    public void Dispose() => Pixels.Dispose();
}

public sealed class Bitmap : Image
{
    internal Bitmap(SKBitmap pixels) : base(pixels)
    {
    }

    public Bitmap(int width, int height, PixelFormat format)
        : base(new SKBitmap(width, height, SKColorType.Bgra8888, SKAlphaType.Unpremul))
    {
    }
}
