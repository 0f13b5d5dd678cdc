/*
 * A templated label whose text and required flag are styled properties, so the control template
 * can bind to both and styles can react to them.
 */
using Avalonia;
using Avalonia.Controls.Primitives;

namespace ZALBERIO.CustomControls;

public class TextBoxLabel: TemplatedControl
{
    public static readonly StyledProperty<string> TextProperty =
        AvaloniaProperty.Register<TextBoxLabel, string>(nameof(Text));

    public string Text
    {
        get { return GetValue(TextProperty); }
        set { SetValue(TextProperty, value); }
    }

    public static readonly StyledProperty<bool> IsRequiredProperty =
        AvaloniaProperty.Register<TextBoxLabel, bool>(nameof(IsRequired));

    public bool IsRequired
    {
        get { return GetValue(IsRequiredProperty); }
        set { SetValue(IsRequiredProperty, value); }
    }
}
