using ZALBERIO.Abstractions.Models.Attachments;
using ZALBERIO.Abstractions.Models.Request;
using RAConnection.BICA.GetProtocol;
using ZALBERIO.Abstractions.Services.CA;

namespace ZALBERIO.Abstractions.Services.Request;

public interface IProtocolService
{
    /// <summary>
    /// The flag controls whether sensitive request data enters the body, so one request can yield
    /// two different protocol bodies.
    /// </summary>
    GetProtocolBodyData PrepareBicaGetProtocolBodyData(RequestModel request, bool includeSensitiveData);

    /// <summary>
    ///     Converts base64 encoded protocol data to the Attachment instance.
    /// </summary>
    /// <param name="protocolDataBase64">Protocol data in Base64</param>
    /// <param name="protocolType">The type of the protocol we are transforming</param>
    /// <param name="request">The request model</param>
    /// <returns>Attachment containing the protocol</returns>
    Attachment BicaProtocolDataToAttachment(string protocolDataBase64, BicaProtocolType protocolType, RequestModel request);
}
