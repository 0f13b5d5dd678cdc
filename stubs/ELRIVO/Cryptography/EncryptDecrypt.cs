// Stand-in for ELRIVO.Cryptography (outside base library): symmetric encryption with a configured
// .NET algorithm object (its key, IV, mode and padding).
using System.Security.Cryptography;

namespace ELRIVO.Cryptography;

public static class EncryptDecrypt
{
    public static byte[] AesEncrypt(Aes aes, byte[] data)
    {
        using var encryptor = aes.CreateEncryptor();
        return encryptor.TransformFinalBlock(data, 0, data.Length);
    }
}
