// Stand-in for ValleTra.AvaloniaUI.CustomControls.DortelorComboBox: the library's styled combo box; it
// behaves as Avalonia's ComboBox and takes its look from the ComboBox theme.
using Avalonia.Controls;

namespace ValleTra.AvaloniaUI.CustomControls;

public class DortelorComboBox : ComboBox
{
    protected override Type StyleKeyOverride => typeof(ComboBox);
}
