// Stand-in for the RAConnection CA client: the connector of the document storage.
using Microsoft.Extensions.Logging;
using RAConnection.Abstraction;
using RAConnection.Storage.PutCertificateAgreement;
using RAConnection.Storage.PutCertificateRequest;

namespace RAConnection;

public class StorageConnector : ConnectorBase, IStorageConnector
{
    public StorageConnector(ILoggerFactory loggerFactory, string clientName, HttpClient httpClient)
        : base(loggerFactory, clientName, httpClient)
    {
    }

    public Task PutCertificateRequestAsync(PutCertificateRequestReq request) => CallAsync("PutCertificateRequest", request);

    public Task TestConAsync(CA.TestCon.TestConReq request) => CallAsync("TestCon", request, signed: false);

    public Task PutCertificateAgreementAsync(PutCertAgreementReq request) => CallAsync("PutCertificateAgreement", request);
}
