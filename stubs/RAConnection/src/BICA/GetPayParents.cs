// Stand-in for the RAConnection CA client: BICA's GetPayParents (who may pay for a request, at what price).
namespace RAConnection.BICA.GetPayParents;

public class GetPayParentsReq
{
    public List<GetPPRequestDataObject> RequestData { get; set; } = new();
}

public class GetPPRequestDataObject
{
    public string? CardId { get; set; }
    public string? ReqId { get; set; }
    public string? ReqIdMaster { get; set; }
    public string? ReqDbMaster { get; set; }
    public string? Request { get; set; }
    public string? CertType { get; set; }
    public string? Hierarchical { get; set; }
    public bool FirstOrNext { get; set; }
    public string? PreviousCertSn { get; set; }
    public string? Validity { get; set; }
    public string? ReqDb { get; set; }
    public string? Mandate { get; set; }
}

public class GetPayParentsResp
{
    public List<PayParentObject> PayParents { get; set; } = new();
}

public class PayParentObject
{
    public string Id { get; set; } = "";
    public string Name { get; set; } = "";
    /// <summary>Set (DortelorBool.True) on the default pay parent.</summary>
    public string? Default { get; set; }
    public bool CanIssue { get; set; }
    public string? ErrorCode { get; set; }
    public string? ErrorMessage { get; set; }
    public string? OpraInstruction { get; set; }
    public PriceObject Price { get; set; } = new();
    public BillingDataObject BillingData { get; set; } = new();
    public List<HardwareObject> SaleHardware { get; set; } = new();
    public string? PublishCert { get; set; }
    public string? SendCert { get; set; }
    public string? EmailRequired { get; set; }
    /// <summary>"0" no, "1" yes, "2" not set.</summary>
    public string? InsertIntoStorage { get; set; }
    public EPozpObject EPozp { get; set; } = new();
}

public class PriceObject
{
    public string? Currency { get; set; }
    public string? CurrencySign { get; set; }
    public string? WithoutVatPrice { get; set; }
    public string? WithVatPrice { get; set; }
    public string? IsWithoutVat { get; set; }
}

public class BillingDataObject
{
    public string FirmName { get; set; } = "";
    public string? FirmNameComplement { get; set; }
    public string? Ic { get; set; }
    public string? Dic { get; set; }
    public string? FirmAddressStreet { get; set; }
    public string? FirmAddressStreetNum { get; set; }
    public string? FirmAddressCity { get; set; }
    public string? FirmAddressCountry { get; set; }
    public string? FirmAddressZipCode { get; set; }
}

public class HardwareObject
{
    public string Id { get; set; } = "";
    public string Description { get; set; } = "";
    public bool IsIsCard { get; set; }
    public string? MandatoryItemId { get; set; }
    public string Currency { get; set; } = "";
    public string CurrencySign { get; set; } = "";
    public string PriceWithoutVat { get; set; } = "";
    public string PriceWithVat { get; set; } = "";
    public bool IsWithoutVat { get; set; }
    public string? Count { get; set; }
    public List<string> ItemIds { get; set; } = new();
}

/// <summary>Electronic processing of the documents (e-POZP).</summary>
public class EPozpObject
{
    public string? Value { get; set; }
    public string? CanUsePaperConfirmationOfEmployment { get; set; }
}
