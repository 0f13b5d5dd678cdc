// Stand-in for the RAConnection CA client: GetProvCert (the CA's issuers and their policies).
namespace RAConnection.CA.GetProvCert;

public class GetProvCertResp
{
    public DortelorCertificatesObject DortelorCertificates { get; set; } = new();
}

public class DortelorCertificatesObject
{
    public List<DortelorRootCert> RootCerts { get; set; } = new();
}

public class DortelorRootCert
{
    public string ShortName { get; set; } = "";
    public string Pem { get; set; } = "";
    public string? Cmf { get; set; }
    public List<CertPolicyObject> CertPolicies { get; set; } = new();
}

public class CertPolicyObject
{
    public string BillingType { get; set; } = "";
    public string PolicyOid { get; set; } = "";
    public int ReqKeylength { get; set; }
    public string ReqSigAlg { get; set; } = "";
}
