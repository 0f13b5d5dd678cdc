// Stand-in for the RAConnection CA client: GetReqId (a new request id from the CA).
namespace RAConnection.CA.GetReqId;

public class GetReqIdResp
{
    public string ReqId { get; set; } = "";
}
