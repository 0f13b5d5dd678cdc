// Stand-in for System.Drawing.Imaging.PixelFormat and System.Drawing.Drawing2D.InterpolationMode
// (System.Drawing.Common): the values the program names.
namespace System.Drawing.Imaging
{
    public enum PixelFormat
    {
        Format32bppArgb = 2498570,
    }
}

namespace System.Drawing.Drawing2D
{
    public enum InterpolationMode
    {
        Default = 0,
        NearestNeighbor = 5,
    }
}
