/*
 * Avalonia user control whose layout and behavior come entirely from its AXAML markup.
 */
using Avalonia.Controls;

namespace ZALBERIO.Views.Request
{
    public partial class RequestMenu : UserControl
    {
        public RequestMenu()
        {
            InitializeComponent();
        }
    }
}
