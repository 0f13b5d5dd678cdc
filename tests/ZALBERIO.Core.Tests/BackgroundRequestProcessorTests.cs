/*
 * Integration tests over a logged-in CoreHost. The first sends a request through the CA service,
 * marks it WaitForCa, then starts BackgroundRequestProcessor and polls until it moves the request
 * on. The second checks that an acting-on-behalf person's identity document survives saving. It
 * must read back both through a single fetch and through the pending-request list.
 */
using Microsoft.Extensions.DependencyInjection;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Core.Services.Request;

namespace ZALBERIO.Core.Tests;

public class BackgroundRequestProcessorTests
{
    [Fact]
    public async Task An_open_request_that_the_CA_issued_meanwhile_is_fetched_and_moves_on()
    {
        using var host = await CaServiceTests.LoggedInHostAsync();
        var requests = host.Get<IRequestService>();
        var ca = host.Get<DorteLorService>();
        // Follows the same call order as the CA service test: get an id from the CA, choose the
        // first offered pay parent, then send.
        var request = await requests.CreateRequestAsync(CaServiceTests.NewRequest(Csr.Pem()));
        await ca.ObtainRequestIdAsync(request);
        requests.SelectPayParent(request, (await ca.GetPayParentsAsync(request)).AvailablePayParents.First());
        await ca.SendRequestOnCaAsync(request);
        // Sent and waiting for the CA, as the wizard leaves it; the CA stand-in has issued it already.
        request.State = request.ActualState = RequestStep.WaitForCa;
        await requests.UpdateRequestAsync(request);
        Assert.IsType<InProcessCaRequest>(request.MasterRequest.RequestInfo);

        // Started as the host starts it (006 AddServices: AddHostedService<BackgroundRequestProcessor>).
        var processor = ActivatorUtilities.CreateInstance<BackgroundRequestProcessor>(host.Services);
        await processor.StartAsync(CancellationToken.None);
        // Polls the stored state every 100 ms for at most 100 rounds, about ten seconds. It stops
        // early once the state leaves WaitForCa; if it never does, the assertions below fail.
        for (var i = 0; i < 100 && (await requests.GetRequestAsync(request.Id)).State == RequestStep.WaitForCa; i++)
        {
            await Task.Delay(100);
        }
        await processor.StopAsync(CancellationToken.None);

        var saved = await requests.GetRequestAsync(request.Id);
        Assert.IsType<IssuedCaRequest>(saved.MasterRequest.RequestInfo);
        Assert.Equal(RequestStep.ProformaInvoiceReceived, saved.State);
        // Exactly one proforma invoice request is counted after the issued certificate is fetched.
        Assert.Equal(1u, saved.ProformaInvoiceRequestCounter);
    }

    [Fact]
    public async Task A_request_with_an_acting_on_behalf_person_is_read_back_and_listed_as_pending()
    {
        using var host = await CaServiceTests.LoggedInHostAsync();
        var requests = host.Get<IRequestService>();
        var request = CaServiceTests.NewRequest(Csr.Pem());
        request.ActingOnBehalf = new ActingOnBehalfPerson
        {
            FirstName = "Eva", LastName = "Dvorak", CompleteAddress = "Dlouha 12, Praha",
            PrimaryIdentificationDocument = new() { Type = PersonalIdentificationDocumentType.IdCard, Value = "111222333" }
        };
        request = await requests.CreateRequestAsync(request);
        request.State = request.ActualState = RequestStep.WaitForCa;
        await requests.UpdateRequestAsync(request);

        // The background processor maps every pending request at once.
        var pending = Assert.Single(await requests.GetPendingRequestsAsync());
        foreach (var read in new[] { pending, await requests.GetRequestAsync(request.Id) })
        {
            Assert.Equal(PersonalIdentificationDocumentType.IdCard, read.ActingOnBehalf!.PrimaryIdentificationDocument!.Type);
            Assert.Equal("111222333", read.ActingOnBehalf.PrimaryIdentificationDocument.Value);
        }
    }
}
