/*
 * Avalonia user control whose constructor builds its layout from the paired XAML markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using ValleTra.Routing;

namespace ZALBERIO.Views.Request.Validation;

public partial class StandardRequestItems : UserControl
{
    public StandardRequestItems()
    {
        InitializeComponent();
    }
}
