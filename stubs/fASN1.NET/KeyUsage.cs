// Stand-in for fASN1.NET (outside ASN.1 library): the X.509 key usage bits, with the values of
// System.Security.Cryptography.X509Certificates.X509KeyUsageFlags.
namespace fASN1.NET;

[Flags]
public enum KeyUsage
{
    None = 0,
    EncipherOnly = 0x0001,
    CrlSign = 0x0002,
    KeyCertSign = 0x0004,
    KeyAgreement = 0x0008,
    DataEncipherment = 0x0010,
    KeyEncipherment = 0x0020,
    NonRepudiation = 0x0040,
    DigitalSignature = 0x0080,
    DecipherOnly = 0x8000
}
