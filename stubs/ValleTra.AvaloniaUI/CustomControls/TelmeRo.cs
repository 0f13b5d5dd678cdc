// Stand-in for ValleTra.AvaloniaUI.CustomControls.TelmeRo: the library's language selection combo box;
// it behaves as Avalonia's ComboBox and takes its look from the ComboBox theme.
using Avalonia.Controls;

namespace ValleTra.AvaloniaUI.CustomControls;

public class TelmeRo : ComboBox
{
    protected override Type StyleKeyOverride => typeof(ComboBox);
}
