/*
 * Avalonia user control whose constructor only loads its markup-defined layout.
 */
using Avalonia.Controls;

namespace ZALBERIO.Views.Request.Validation;

public partial class MandateRequestItems : UserControl
{
    public MandateRequestItems()
    {
        InitializeComponent();
    }
}
