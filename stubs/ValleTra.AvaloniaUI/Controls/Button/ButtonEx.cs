// Stand-in for ValleTra.AvaloniaUI.Controls.Button.ButtonEx: icon attached properties for buttons. The
// library's button styles (Themes/ValleTraTheme.axaml) draw Icon as a path before the content.
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace ValleTra.AvaloniaUI.Controls.Button;

public sealed class ButtonEx
{
    private ButtonEx()
    {
    }

    public static readonly AttachedProperty<Geometry?> IconProperty =
        AvaloniaProperty.RegisterAttached<ButtonEx, Control, Geometry?>("Icon");

    public static readonly AttachedProperty<double> IconWidthProperty =
        AvaloniaProperty.RegisterAttached<ButtonEx, Control, double>("IconWidth", 16d);

    public static readonly AttachedProperty<double> IconHeightProperty =
        AvaloniaProperty.RegisterAttached<ButtonEx, Control, double>("IconHeight", 16d);

    public static readonly AttachedProperty<Stretch> IconStretchProperty =
        AvaloniaProperty.RegisterAttached<ButtonEx, Control, Stretch>("IconStretch", Stretch.Uniform);

    public static readonly AttachedProperty<PenLineCap> StrokeLineCapProperty =
        AvaloniaProperty.RegisterAttached<ButtonEx, Control, PenLineCap>("StrokeLineCap", PenLineCap.Round);

    public static readonly AttachedProperty<double> StrokeThicknessProperty =
        AvaloniaProperty.RegisterAttached<ButtonEx, Control, double>("StrokeThickness", 0d);

    public static Geometry? GetIcon(Control element) => element.GetValue(IconProperty);
    public static void SetIcon(Control element, Geometry? value) => element.SetValue(IconProperty, value);

    public static double GetIconWidth(Control element) => element.GetValue(IconWidthProperty);
    public static void SetIconWidth(Control element, double value) => element.SetValue(IconWidthProperty, value);

    public static double GetIconHeight(Control element) => element.GetValue(IconHeightProperty);
    public static void SetIconHeight(Control element, double value) => element.SetValue(IconHeightProperty, value);

    public static Stretch GetIconStretch(Control element) => element.GetValue(IconStretchProperty);
    public static void SetIconStretch(Control element, Stretch value) => element.SetValue(IconStretchProperty, value);

    public static PenLineCap GetStrokeLineCap(Control element) => element.GetValue(StrokeLineCapProperty);
    public static void SetStrokeLineCap(Control element, PenLineCap value) => element.SetValue(StrokeLineCapProperty, value);

    public static double GetStrokeThickness(Control element) => element.GetValue(StrokeThicknessProperty);
    public static void SetStrokeThickness(Control element, double value) => element.SetValue(StrokeThicknessProperty, value);
}
