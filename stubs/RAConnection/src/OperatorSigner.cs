// Stand-in for the RAConnection CA client: the operator signer over the operator's certificate.
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using RAConnection.Abstraction;

namespace RAConnection.Common;

/// <summary>
/// Wraps a request in a CMS (PKCS#7) signed message with the operator's certificate. The key of an
/// operator certificate lives on the smart card; when the certificate carries its private key the
/// message is signed with it, otherwise it carries the certificate with the content's digest only.
/// </summary>
public class DefaultOperatorSigner : IOperatorSigner
{
    public DefaultOperatorSigner(X509Certificate2 certificate)
    {
        Certificate = certificate;
    }

    public X509Certificate2 Certificate { get; }

    public byte[] Sign(byte[] data)
    {
        var cms = new SignedCms(new ContentInfo(data), false);
        if (Certificate.HasPrivateKey)
        {
            cms.ComputeSignature(new CmsSigner(Certificate) { IncludeOption = X509IncludeOption.EndCertOnly });
        }
        else
        {
            cms.ComputeSignature(new CmsSigner(SubjectIdentifierType.NoSignature));
            cms.AddCertificate(Certificate);
        }

        return cms.Encode();
    }
}
