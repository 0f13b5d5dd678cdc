/*
 * A positional record bundling a request's numeric id, string id, name, current step and error
 * flag.
 */
namespace ZALBERIO.Abstractions.Models.Request;

public record RequestInfo(int Id, string RequestId, string Name, RequestStep State, bool IsError);
