// Stand-in for the RAConnection CA client: GetCert (state of a request, its certificate).
namespace RAConnection.CA.GetCert;

/// <summary>Asks by request id or by certificate serial number (decimal).</summary>
public class GetCertReqBody
{
    public string? ReqID { get; set; }
    public string? CertSN { get; set; }
}

public class GetCertResp
{
    public ReqInfoObject ReqInfo { get; set; } = new();
    public ReqMessageObject? ReqMessage { get; set; }
    public ReqRejectReasonObject? ReqRejectInfo { get; set; }
    public CertificateObject? Certificate { get; set; }
}

/// <summary>State is "inprocess", "rejected" or "certissued"; StateCode the CA's numeric state.</summary>
public class ReqInfoObject
{
    public string RequestId { get; set; } = "";
    public string State { get; set; } = "";
    public string? StateCode { get; set; }
}

public class ReqMessageObject
{
    public string Message { get; set; } = "";
}

public class ReqRejectReasonObject
{
    public CaRejectInfoObject CaRejectInfo { get; set; } = new();
    public string? BicaRejectInfo { get; set; }
    public string? CaOpraRejectInfo { get; set; }
}

public class CaRejectInfoObject
{
    public string Code { get; set; } = "";
    public string Message { get; set; } = "";
}

public class CertificateObject
{
    public string Pem { get; set; } = "";
    public string BillingType { get; set; } = "";
    public string PayParentID { get; set; } = "";
}
