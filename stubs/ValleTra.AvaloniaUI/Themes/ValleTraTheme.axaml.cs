// Stand-in for ValleTra.AvaloniaUI's theme class: the library's styles and resources as one Styles object
// (<themes:ValleTraTheme /> or StyleInclude of avares://ValleTra.AvaloniaUI/Themes/ValleTraTheme.axaml).
using Avalonia.Markup.Xaml;
using Avalonia.Styling;

namespace ValleTra.AvaloniaUI.Themes;

public class ValleTraTheme : Styles
{
    public ValleTraTheme()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
