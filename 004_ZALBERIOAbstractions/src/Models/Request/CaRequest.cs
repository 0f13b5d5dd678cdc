/*
 * Immutable records for a rejected CA request, carrying its state and its error code, message and
 * OpicaNote.
 */
namespace ZALBERIO.Abstractions.Models.Request
{
    public record RejectedCaRequest(string CaRequestId, CaRequestState State, CaRequestError Error)
        : CaRequestInfo(CaRequestId);

    public record CaRequestError(string Code, string Message, string OpicaNote);

    public record CallOpicaRequest(string Message);
}
