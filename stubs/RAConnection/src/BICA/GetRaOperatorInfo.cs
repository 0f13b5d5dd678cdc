// Stand-in for the RAConnection CA client: BICA's GetRaOperatorInfo (the signing operator's RAs and certificate types).
namespace RAConnection.BICA.GetRaOperatorInfo;

public class GetRaOperatorInfoResp
{
    public List<RaDetail>? RaDetails { get; set; }
    public List<string>? CertTypes { get; set; }
}

/// <summary>RaCode: the RA code in its numeric form.</summary>
public class RaDetail
{
    public long RaCode { get; set; }
    public string RaCity { get; set; } = "";
}
