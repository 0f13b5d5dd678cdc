// Stand-in for System.Security.Cryptography.X509Certificates.X509Certificate2UI (Windows Forms): the
// system certificate window is not rebuilt, so nothing is shown.
namespace System.Security.Cryptography.X509Certificates;

public static class X509Certificate2UI
{
    public static void DisplayCertificate(X509Certificate2 certificate, IntPtr hwndParent)
    {
    }
}
