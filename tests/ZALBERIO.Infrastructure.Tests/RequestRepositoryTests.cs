/*
 * Exercises the request repository on the shared database. NewRequest builds a full request graph:
 * master, slave, applicant with address and ID document, organization, PSD2 data, acting person,
 * two attachments and hardware. The tests store it, read it back, update it with parts dropped,
 * delete it, copy it and filter it. Each test gives its requests their own common names and CA
 * ids, so queries can pick them out among rows left by other tests in the collection.
 */
using ZALBERIO.Infrastructure.Entities.Request;
using ZALBERIO.Infrastructure.Filters;
using ZALBERIO.Infrastructure.Repositories.Request;

namespace ZALBERIO.Infrastructure.Tests;

[Collection("Database")]
public class RequestRepositoryTests(DatabaseFixture db)
{
    private IRequestRepository Repository => db.Get<IRequestRepository>();

    private static TalnevoRequestEntity NewRequest(string commonName, string caId, int state = 0, string? errors = null)
    {
        // The master carries CA-side results (CA id, issued certificate, error, call message), so
        // the copy test can check they are cleared.
        var master = new MasterCertificateRequestEntity
        {
            CaRequestId = caId,
            Pkcs10 = "MIIB",
            State = CertificateRequestStateType.Processing,
            IssuedCertificate = [1, 2, 3],
            Error = new ErrorCertificateRequestEntity { ErrorCode = "E42", ErrorMessage = "failed" },
            CallOpicaRequest = new CallOpicaRequestEntity { Message = "call" },
        };
        // State and ErrorsJson are the values the filter test varies per request.
        var request = new TalnevoRequestEntity(commonName, 7, master)
        {
            State = state,
            ErrorsJson = errors,
            MandateId = "M-1",
            PayParentJson = "{\"id\":1}",
            Applicant = new ApplicantEntity
            {
                FirstName = "Jana",
                Address = new AddressEntity { City = "Brno" },
                IdpDocument = new IdpDocumentEntity { DocumentNumber = "ID-9" },
            },
            OrganizationBillingData = new OrganizationEntity("Firma") { Address = new AddressEntity { Street = "Main" } },
            Psd2Data = new Psd2Entity { NcaCode = "CZ-CNB", PspAi = true },
            ActingOnBehalfPerson = new ActingOnBehalfPersonEntity { LastName = "Novak" },
        };
        // The slave's CA id is the master's plus "-slave". FindByCaIdAsync is expected to resolve
        // it to the owning request.
        request.SlaveRequests.Add(new SlaveCertificateRequestEntity { CaRequestId = caId + "-slave", Validity = 12 });
        // Two attachments, so removing one in the update test leaves exactly one.
        request.Attachments.Add(new AttachmentEntity { Name = "a.pdf", Extension = "pdf", Data = [9], Type = 1 });
        request.Attachments.Add(new AttachmentEntity { Name = "b.pdf", Extension = "pdf", Data = [8], Type = 2 });
        request.AdditionalHardware.Add(new HardwareEntity("reader", "HW-1"));
        return request;
    }

    [Fact]
    public async Task RequestGraphIsStoredReadBackAndFoundByCaId()
    {
        // The id is taken from the entity AddRequestAsync returns.
        var id = (await Repository.AddRequestAsync(NewRequest("Round Trip", "CA-RT"))).Id;

        var read = (await Repository.GetRequestByIdAsync(id))!;

        Assert.Equal("Round Trip", read.CommonName);
        Assert.Equal("M-1", read.MandateId);
        Assert.Equal("CA-RT", read.MasterRequest!.CaRequestId);
        Assert.Equal("E42", read.MasterRequest.Error!.ErrorCode);
        Assert.Equal("call", read.MasterRequest.CallOpicaRequest!.Message);
        Assert.Equal(12, Assert.Single(read.SlaveRequests).Validity);
        Assert.Equal("Brno", read.Applicant!.Address.City);
        Assert.Equal("ID-9", read.Applicant.IdpDocument!.DocumentNumber);
        Assert.Equal("Main", read.OrganizationBillingData!.Address.Street);
        Assert.True(read.Psd2Data!.PspAi);
        Assert.Equal("Novak", read.ActingOnBehalfPerson!.LastName);
        // Names are sorted before comparing, because the order attachments are read back in is not
        // asserted.
        Assert.Equal(["a.pdf", "b.pdf"], read.Attachments.Select(x => x.Name).Order());
        Assert.Equal("HW-1", Assert.Single(read.AdditionalHardware).HwNumber);
        Assert.Equal(id, (await Repository.FindByCaIdAsync("CA-RT"))!.Id);
        Assert.Equal(id, (await Repository.FindByCaIdAsync("CA-RT-slave"))!.Id);
    }

    [Fact]
    public async Task UpdateRemovesDroppedPartsAndDeleteRemovesTheRequest()
    {
        var id = (await Repository.AddRequestAsync(NewRequest("Update", "CA-UP"))).Id;
        // Changes are made on the entity read back and then saved with UpdateRequestAsync. The
        // next read must show removed collection items and nulled references as gone.
        var request = (await Repository.GetRequestByIdAsync(id))!;
        request.CommonName = "Updated";
        request.Attachments.RemoveAt(0);
        request.AdditionalHardware.Clear();
        request.Psd2Data = null;
        request.OrganizationBillingData = null;
        request.ActingOnBehalfPerson = null;
        // A reference nested under the applicant, to check that removal reaches below the top
        // level.
        request.Applicant!.IdpDocument = null;

        await Repository.UpdateRequestAsync(request);
        var read = (await Repository.GetRequestByIdAsync(id))!;

        Assert.Equal("Updated", read.CommonName);
        Assert.Single(read.Attachments);
        Assert.Empty(read.AdditionalHardware);
        Assert.Null(read.Psd2Data);
        Assert.Null(read.OrganizationBillingData);
        Assert.Null(read.ActingOnBehalfPerson);
        Assert.Null(read.Applicant!.IdpDocument);

        // Deletes the entity just read, after which a lookup by its id gives null.
        await Repository.DeleteRequestAsync(read);
        Assert.Null(await Repository.GetRequestByIdAsync(id));
    }

    [Fact]
    public async Task CopyIsANewRequestWithItsCaResultsCleared()
    {
        var source = await Repository.AddRequestAsync(NewRequest("Copy", "CA-CP"));

        // The copy must be a new row with its CA results reset: no CA id, certificate or error,
        // and state WaitForProcessing. The PKCS#10, applicant and attachments carry over.
        var copy = await Repository.CopyRequestEntityAsync(source);
        var read = (await Repository.GetRequestByIdAsync(copy.Id))!;

        Assert.NotEqual(source.Id, read.Id);
        Assert.Null(read.MasterRequest!.CaRequestId);
        Assert.Null(read.MasterRequest.IssuedCertificate);
        Assert.Null(read.MasterRequest.Error);
        Assert.Equal(CertificateRequestStateType.WaitForProcessing, read.MasterRequest.State);
        Assert.Equal("MIIB", read.MasterRequest.Pkcs10);
        Assert.Equal("Jana", read.Applicant!.FirstName);
        Assert.Equal(2, read.Attachments.Count);
        // The source keeps its CA id, so copying leaves the original untouched.
        Assert.Equal("CA-CP", (await Repository.GetRequestByIdAsync(source.Id))!.MasterRequest!.CaRequestId);
    }

    [Fact]
    public async Task FilterSelectsByCaIdNameAndStateRangeAndOrders()
    {
        // States 101 to 103. A's ErrorsJson holds one entry, while B's is an array with only
        // whitespace inside and C has none.
        await Repository.AddRequestAsync(NewRequest("Filter A", "CA-FA", 101, "[\"bad\"]"));
        await Repository.AddRequestAsync(NewRequest("Filter B", "CA-FB", 102, "[ ]"));
        await Repository.AddRequestAsync(NewRequest("Filter C", "CA-FC", 103));

        // The range's start is inclusive and its end exclusive.
        var range = await Repository.GetAllRequestInformationsAsync(new GetRequestsFilter
        {
            RequestProcessStateRange = 101..103,
            OrderBy = GetRequestsFilter.OrderByProperty.CommonName,
            Order = Order.Descending,
        });
        // 101..103 excludes C at state 103. Descending by common name puts B before A.
        Assert.Equal(["Filter B", "Filter A"], range.Select(x => x.CommonName));
        // IsError is true only for A, whose error array is not empty.
        Assert.Equal([false, true], range.Select(x => x.IsError));
        // RequestId in the information rows is the master's CA id.
        Assert.Equal(["CA-FB", "CA-FA"], range.Select(x => x.RequestId));

        // 101..104 takes all three. With no OrderBy set, the rows are expected in ascending Id
        // order with the applicant loaded.
        var ascending = await Repository.GetAllRequestsAsync(new GetRequestsFilter { RequestProcessStateRange = 101..104 });
        Assert.Equal(ascending.Select(x => x.Id).Order(), ascending.Select(x => x.Id));
        Assert.All(ascending, x => Assert.NotNull(x.Applicant));

        // RequestID matches the CA id exactly.
        var byCaId = Assert.Single(await Repository.GetAllRequestsAsync(new GetRequestsFilter { RequestID = "CA-FC" }));
        Assert.Equal("Filter C", byCaId.CommonName);
        var byName = Assert.Single(await Repository.GetAllRequestInformationsAsync(new GetRequestsFilter { CommonName = "Filter B" }));
        Assert.Equal(102, byName.State);
    }
}
