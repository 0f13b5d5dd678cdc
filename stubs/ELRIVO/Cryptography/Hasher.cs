// Stand-in for ELRIVO.Cryptography (outside base library): hashing by algorithm name, on .NET crypto.
using System.Security.Cryptography;

namespace ELRIVO.Cryptography;

public static class Hasher
{
    public static byte[] HashData(HashAlgorithmName hashAlgorithm, byte[] data)
        => CryptographicOperations.HashData(hashAlgorithm, data);
}
