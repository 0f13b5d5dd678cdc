using System.Text.Json.Serialization;
namespace ZALBERIO.Abstractions.Services.CA;

/// <summary>
/// Serialized by name. It selects the protocol kind in DorteLorService.GetOnlineProtocolFromBicaAsync.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum BicaProtocolType
{
    PutRequestProtocol,
    CertificateAgreement,
    Initial = PutRequestProtocol,
    Mandate = PutRequestProtocol,
    TakeOver = PutRequestProtocol,
    Full = CertificateAgreement,
    CompletionAgreement = CertificateAgreement,
    Delivery = CertificateAgreement
}
