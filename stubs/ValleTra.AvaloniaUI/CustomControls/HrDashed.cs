// Stand-in for ValleTra.AvaloniaUI.CustomControls.HrDashed: a dashed horizontal rule.
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace ValleTra.AvaloniaUI.CustomControls;

public class HrDashed : Control
{
    public static readonly StyledProperty<IBrush?> StrokeProperty =
        AvaloniaProperty.Register<HrDashed, IBrush?>(nameof(Stroke), Brushes.LightGray);

    public static readonly StyledProperty<double> StrokeThicknessProperty =
        AvaloniaProperty.Register<HrDashed, double>(nameof(StrokeThickness), 1d);

    static HrDashed()
    {
        AffectsRender<HrDashed>(StrokeProperty, StrokeThicknessProperty);
        AffectsMeasure<HrDashed>(StrokeThicknessProperty);
    }

    public IBrush? Stroke
    {
        get => GetValue(StrokeProperty);
        set => SetValue(StrokeProperty, value);
    }

    public double StrokeThickness
    {
        get => GetValue(StrokeThicknessProperty);
        set => SetValue(StrokeThicknessProperty, value);
    }

    protected override Size MeasureOverride(Size availableSize) => new(0, StrokeThickness);

    public override void Render(DrawingContext context)
    {
        var y = Bounds.Height / 2;
        var pen = new Pen(Stroke, StrokeThickness, new DashStyle(new double[] { 4, 4 }, 0));
        context.DrawLine(pen, new Point(0, y), new Point(Bounds.Width, y));
    }
}
