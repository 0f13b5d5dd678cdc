// Stand-in for System.Drawing.Graphics (System.Drawing.Common): draws on a bitmap through SkiaSharp.
using System.Drawing.Drawing2D;
using SkiaSharp;

namespace System.Drawing;

public sealed class Graphics : IDisposable
{
    private readonly SKCanvas _canvas;

    private Graphics(SKCanvas canvas) => _canvas = canvas;

    public static Graphics FromImage(Image image) => new(new SKCanvas(image.Pixels));

    /// <summary>Only pixels are drawn here; other units are not rebuilt.</summary>
    public GraphicsUnit PageUnit { get; set; } = GraphicsUnit.Pixel;

    public InterpolationMode InterpolationMode { get; set; }

    public void Clear(Color color) => _canvas.Clear(new SKColor(color.R, color.G, color.B, color.A));

    /// <summary>Draws the whole image scaled into the rectangle.</summary>
    public void DrawImage(Image image, Rectangle rect)
    {
        using var paint = new SKPaint
        {
            FilterQuality = InterpolationMode == InterpolationMode.NearestNeighbor ? SKFilterQuality.None : SKFilterQuality.Medium,
        };
        _canvas.DrawBitmap(image.Pixels, new SKRect(rect.Left, rect.Top, rect.Right, rect.Bottom), paint);
    }

    public void Dispose()
    {
        _canvas.Flush();
        _canvas.Dispose();
    }
}

public enum GraphicsUnit
{
    Pixel = 2,
}
