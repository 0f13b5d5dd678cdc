// Stand-in for the RAConnection CA client: RevokeCert (revocation of a certificate).
namespace RAConnection.CA.RevokeCert;

public class RevokeCertReq
{
    public string? CertSN { get; set; }
    public string? CertChallengePassword { get; set; }
    public string? CRLReason { get; set; }
}
