/*
 * Request state that adds a CaRequestState and a CallOpicaRequest to the inherited id.
 */
namespace ZALBERIO.Abstractions.Models.Request;

public record InProcessCaRequest(string CaRequestId, CaRequestState State, CallOpicaRequest CallOpica) : CaRequestInfo(CaRequestId);
