// Stand-in for the RAConnection CA client: BICA's GetDataForRa (the RA's restrictions).
namespace RAConnection.BICA.GetDataForRa;

public class GetDataForRaResp
{
    public List<string>? DenyCardForOperatorLoginPrefixes { get; set; }
    public List<string>? DenyCardForRenewalOperatorCertificatePrefixes { get; set; }
    public List<string>? DenyCardForRenewalPrefixes { get; set; }
    public List<string>? IssuedCertTypes { get; set; }
    public bool UseConsignmentStock { get; set; }
}
