/*
 * Abstract base record holding the CaRequestId that the unsent, in-process and issued records pass
 * up.
 */
namespace ZALBERIO.Abstractions.Models.Request;

public abstract record CaRequestInfo(string CaRequestId);
