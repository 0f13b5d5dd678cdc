// Stand-in for the RAConnection CA client: PutRenReq (a renewal request sent to the CA).
using RAConnection.CA.PutReq;

namespace RAConnection.CA.PutRenReq;

public class PutRenReqReq
{
    public KeyAndRequestDataObject? KeyAndReqData { get; set; }
    public PutRenReqCertProps? CertProps { get; set; }
    public PutRenReqUserData? UserData { get; set; }
}

public class PutRenReqCertProps
{
    public string? CertChallengePassword { get; set; }
    public PutReqCertPropsSendCert? CertSend { get; set; }
    public string? MpsvIk { get; set; }
    public string? RenewalCertSN { get; set; }
    public DateTime? RenewalDate { get; set; }
    public string? SignCertSN { get; set; }
}

public class PutRenReqUserData
{
    public string? PhoneNumber { get; set; }
}
