/*
 * Immutable record bundling a certificate with its billing type and PayParentId.
 */
using ZALBERIO.Abstractions.Models.Security;

namespace ZALBERIO.Abstractions.Models.Ca;

public record CertificateDetails(TalnevoCertificate Certificate, string BillingType, string PayParentId);
