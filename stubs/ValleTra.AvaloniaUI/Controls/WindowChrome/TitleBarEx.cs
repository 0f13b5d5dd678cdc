// Stand-in for ValleTra.AvaloniaUI.Controls.WindowChrome.TitleBarEx: window chrome that puts custom
// content into the window's title bar. Setting TitleBarEx.Content on a window extends the client area
// into the decorations and gives the window the "titlebarex" class, whose template
// (Themes/ValleTraTheme.axaml) shows the content in ContentPresenter PART_TitleBarExContent.
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;

namespace ValleTra.AvaloniaUI.Controls.WindowChrome;

public class TitleBarEx : TemplatedControl
{
    public const string TitleBarClass = "titlebarex";

    public static readonly AttachedProperty<object?> ContentProperty =
        AvaloniaProperty.RegisterAttached<TitleBarEx, Window, object?>("Content");

    public static readonly AttachedProperty<bool> TitleIsVisibleProperty =
        AvaloniaProperty.RegisterAttached<TitleBarEx, Window, bool>("TitleIsVisible", true);

    static TitleBarEx()
    {
        ContentProperty.Changed.AddClassHandler<Window>((window, e) =>
        {
            var hasContent = e.NewValue is not null;
            window.ExtendClientAreaToDecorationsHint = hasContent;
            window.Classes.Set(TitleBarClass, hasContent);
        });
    }

    public static object? GetContent(Window element) => element.GetValue(ContentProperty);

    public static void SetContent(Window element, object? value) => element.SetValue(ContentProperty, value);

    public static bool GetTitleIsVisible(Window element) => element.GetValue(TitleIsVisibleProperty);

    public static void SetTitleIsVisible(Window element, bool value) => element.SetValue(TitleIsVisibleProperty, value);
}
