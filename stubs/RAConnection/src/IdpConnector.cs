// Stand-in for the RAConnection CA client: the connector of the identity provider (IdP).
using Microsoft.Extensions.Logging;
using RAConnection.Abstraction;
using RAConnection.IdP.Identification;

namespace RAConnection;

public class IdpConnector : ConnectorBase, IIdPConnector
{
    public IdpConnector(ILoggerFactory loggerFactory, HttpClient httpClient, string clientName)
        : base(loggerFactory, clientName, httpClient)
    {
    }

    /// <summary>Throws IdPIdentificationException when the IdP does not confirm the applicant.</summary>
    public Task IdentifyApplicantAsync(IdentificationReq request) => CallAsync("IdentifyApplicant", request);
}
