// Stand-in for the RAConnection CA client: GetCert4Card (certificates for the keys on a card).
namespace RAConnection.CA.GetCert4Card;

public class GetCert4CardReq
{
    public GetCert4CardValidity CertificateValidity { get; set; }
    public DigestsObject? Digests { get; set; }
}

public enum GetCert4CardValidity
{
    All,
    UntilExpired
}

/// <summary>Hashes: one hex key hash a line (SHA-1 of the public key, as in a key identifier).</summary>
public class DigestsObject
{
    public string? Algorithm { get; set; }
    public string? Hashes { get; set; }
}

public class GetCert4CardResp
{
    public string CACertificates { get; set; } = "";
    public List<Cert4CardObject> Certificates { get; set; } = new();
}

public class Cert4CardObject
{
    public string Action { get; set; } = "";
    public string CertPem { get; set; } = "";
}
