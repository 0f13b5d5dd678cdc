// Stand-in for the RAConnection CA client: BICA's GetCertHolder (known applicants by their document).
using RAConnection.CA.PutReq;

namespace RAConnection.BICA.GetCertHolderData;

public class GetCertHolderReq
{
    public GetCertHolderDocument? Document { get; set; }
}

public class GetCertHolderResp
{
    public List<CertHolderObject> CertHolders { get; set; } = new();
}

public class CertHolderObject
{
    public string? TitleBefore { get; set; }
    public string? Name { get; set; }
    public string? Surname { get; set; }
    public string? TitleBehind { get; set; }
    public string? BirthNumber { get; set; }
    public string? BirthDate { get; set; }
    public string? BirthCountry { get; set; }
    public string? BirthTown { get; set; }
    public AddressObject? Address { get; set; }
    public GetCertHolderDocument? Document { get; set; }
    public GetCertHolderDocument? Document2 { get; set; }
    public GetCertHolderDocument? Document3 { get; set; }
    public string? DocumentOther { get; set; }
    public List<string>? Keys { get; set; }
}

/// <summary>Type is "IDC" (identity card) or "PAS" (passport).</summary>
public class GetCertHolderDocument
{
    public string? Type { get; set; }
    public string? Number { get; set; }
    public string? Country { get; set; }
}
