/*
 * Request state that pairs the id with the certificate issued for it.
 */
using ZALBERIO.Abstractions.Models.Security;

namespace ZALBERIO.Abstractions.Models.Request;

public record IssuedCaRequest(string CaRequestId, TalnevoCertificate IssuedCertificate) : CaRequestInfo(CaRequestId);
