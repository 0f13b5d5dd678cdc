/*
 * Avalonia user control code-behind; its constructor only loads the markup layout.
 */
using Avalonia.Controls;

namespace ZALBERIO.Views.Request.Validation
{
    public partial class CertificateEmailVerification : UserControl
    {
        public CertificateEmailVerification()
        {
            // Builds the markup-defined child controls, so they are unavailable before this call.
            InitializeComponent();
        }
    }
}
