/*
 * Defines a templated control that pairs a label string with a text string and lets each carry its
 * own font weight. The template decides the layout, and the class only registers the four styled
 * properties.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Media;
using System.Diagnostics.CodeAnalysis;

namespace ZALBERIO.CustomControls;

public class Labeled : TemplatedControl
{
    public string Label
    {
        get { return GetValue(LabelProperty); }
        set { SetValue(LabelProperty, value); }
    }

    /// <summary>
    /// No default value is given, so Label and Text start as null until they are set or bound.
    /// </summary>
    [NotNull]
    public static readonly StyledProperty<string> LabelProperty =
        AvaloniaProperty.Register<Labeled, string>(
            name: nameof(Label));

    public string Text
    {
        get { return GetValue(TextProperty); }
        set { SetValue(TextProperty, value); }
    }

    [NotNull]
    public static readonly StyledProperty<string> TextProperty =
        AvaloniaProperty.Register<Labeled, string>(
            name: nameof(Text));

    public FontWeight TextFontWeight
    {
        get { return GetValue(TextFontWeightProperty); }
        set { SetValue(TextFontWeightProperty, value); }
    }

    /// <summary>
    /// Both font weights default to Normal, so emphasis must be opted into separately for the text
    /// and for the label.
    /// </summary>
    [NotNull]
    public static readonly StyledProperty<FontWeight> TextFontWeightProperty =
        AvaloniaProperty.Register<Labeled, FontWeight>(
            name: nameof(TextFontWeight),
            defaultValue: FontWeight.Normal);


    public FontWeight LabelFontWeight
    {
        get { return GetValue(LabelFontWeightProperty); }
        set { SetValue(LabelFontWeightProperty, value); }
    }

    [NotNull]
    public static readonly StyledProperty<FontWeight> LabelFontWeightProperty =
        AvaloniaProperty.Register<Labeled, FontWeight>(
            name: nameof(LabelFontWeight),
            defaultValue: FontWeight.Normal);
}
