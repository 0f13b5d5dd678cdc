// Stand-in for AdvDortelorSigner2NET.Signer (the document signer library). The real library verifies
// its licence file before it signs; the maker's licence can't be verified here, so this stand-in
// refuses every licence, as a licence check that can't be passed. No signature is ever made.
using System.Security.Cryptography.X509Certificates;

namespace AdvDortelorSigner2NET;

public class Signer
{
    public Signer(byte[] license, LicenseVerifyEnvironment environment)
    {
        ArgumentNullException.ThrowIfNull(license);
        throw new UnauthorizedAccessException(
            $"The document signer licence for {environment} could not be verified.");
    }

    public byte[] SignCadesDetachedBB(byte[] data, X509Certificate2 certificate) => throw Unlicensed();

    public byte[] AddTimeStampToCadesDetachedBB(byte[] signature, byte[] data, TsaOptions tsaOptions) => throw Unlicensed();

    public byte[] SignPDFPadesBB(byte[] pdf, X509Certificate2 certificate) => throw Unlicensed();

    public byte[] AddTimeStampToPDFPadesBB(byte[] pdf, TsaOptions tsaOptions) => throw Unlicensed();

    private static UnauthorizedAccessException Unlicensed() => new("The document signer is not licensed.");
}
