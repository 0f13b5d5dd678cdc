// Stand-in for the RAConnection CA client: GetSaveReq (a request kept at the CA under a number).
namespace RAConnection.CA.GetSaveReq;

public class GetSaveReqResp
{
    public string Request { get; set; } = "";
}
