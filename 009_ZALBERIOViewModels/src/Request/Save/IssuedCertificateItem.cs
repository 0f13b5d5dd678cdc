using System.Security.Cryptography.X509Certificates;

namespace ZALBERIO.ViewModels.Request.Save;

/// <summary>
/// A certificate wrapped in a ViewModel to make it easier to determine the user-friendly Serial Number label
/// </summary>
public record IssuedCertificateItem(
    string SerialNumberDec,
    string SerialNumberHex,
    bool IsQualified,
    X509Certificate2 Certificate)
{
    /// <summary>
    /// The two strings are joined as given, e.g. "255" and "FF" give "255 (FF hex)".
    /// </summary>
    public string SerialNumberString => $"{SerialNumberDec} ({SerialNumberHex} hex)";

    /// <summary>
    /// A null item throws NullReferenceException on conversion.
    /// </summary>
    public static implicit operator X509Certificate2(IssuedCertificateItem item) => item.Certificate;
}
