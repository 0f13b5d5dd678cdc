/*
 * Immutable record pairing a display string with its CertificateBillingType.
 */
using ZALBERIO.Abstractions.Models.Request;

namespace ZALBERIO.ViewModels.Request.Step_1_LoadRequest;

public record RequestType(string BillingTypeString, CertificateBillingType BillingType);
