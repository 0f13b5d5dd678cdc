/*
 * Makes PKCS#10 requests in PEM, each with a new RSA key, and a copy of one with a damaged
 * signature; parallel test runs are disabled for the whole assembly.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALBERIO.Core.Tests;

internal static class Csr
{
    public static string Pem(string subject = "CN=Anna Lee, C=CZ")
    {
        using var key = RSA.Create(2048);
        return new CertificateRequest(subject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSigningRequestPem();
    }

    /// <summary>The same request with one byte of its signature changed.</summary>
    public static string WithBrokenSignature(string pem)
    {
        var fields = PemEncoding.Find(pem);
        byte[] der = Convert.FromBase64String(pem[fields.Base64Data]);
        // XOR with 0xFF flips every bit of the last DER byte, which belongs to the signature (the
        // request's last field). The lengths stay intact, so the request still parses but fails
        // verification.
        der[^1] ^= 0xFF;
        return PemEncoding.WriteString("CERTIFICATE REQUEST", der);
    }
}
