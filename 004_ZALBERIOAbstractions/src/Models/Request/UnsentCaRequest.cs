/*
 * Request state holding nothing but its id, which the parameterless constructor leaves null.
 */
namespace ZALBERIO.Abstractions.Models.Request;

public record UnsentCaRequest(string CaRequestId) : CaRequestInfo(CaRequestId)
{
    public UnsentCaRequest() : this(CaRequestId: null)
    {
    }
}
