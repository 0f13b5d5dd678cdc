/*
 * Email verification states serialized by name; there are four base values, 0 to 3, and every
 * other name aliases one of them, so Send equals VerificationRequired.
 */
using ZALBERIO.Abstractions.Models.Mandates;
using System.Text.Json.Serialization;

namespace ZALBERIO.Abstractions.Services.CA;

[JsonConverter(typeof(JsonStringEnumConverter))]
public enum EmailVerificationStatus
{
    Unknown,
    Verified,
    NotVerified,
    VerificationRequired,
    Succeeded = Verified,
    VERIFIED = Verified,
    Failed = NotVerified,
    Expired = VerificationRequired,
    Send = VerificationRequired
}
