/*
 * Reads, adds, updates, copies and deletes request entities. Each method creates its own
 * short-lived context from the factory and disposes it on return, so no tracked state is carried
 * from one call to the next. Full reads load the whole graph untracked through WithAllIncludes and
 * split queries. Updates first reconcile related parts through context helpers, then mark the
 * graph with Update. A copy loads a detached graph, zeroes every key and foreign key, and inserts
 * it as a new request.
 */
using System.Linq.Expressions;
using ZALBERIO.Guard;
using ZALBERIO.Infrastructure.Entities.Request;
using ZALBERIO.Infrastructure.Filters;
using ZALBERIO.Infrastructure.Utils;
using MethodTimer;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.Extensions.Logging;

namespace ZALBERIO.Infrastructure.Repositories.Request;

public partial class RequestRepository
{
    [Time]
    public async Task<List<TalnevoRequestEntity>> GetAllRequestsAsync(GetRequestsFilter? filter = null)
    {
        _logger.LogInformation("Getting all requests");
        await using TalnevoDbContext talnevoDbContext = _talnevoDbContextFactory.CreateDbContext();

        // With no filter, the query adds no includes, tracking change or split query, so this path
        // loads only the request rows through the bare set.
        if (filter is null)
        {
            return await talnevoDbContext.Requests //
                .ToListAsync();
        }

        // AsSplitQuery sends a separate SQL query for each included collection instead of one wide
        // join that repeats the request columns for every child row.
        return await talnevoDbContext.Requests //
            .AsNoTracking()
            .AsQueryable()
            .WithFilter(filter)
            .WithAllIncludes()
            .AsSplitQuery()
            .ToListAsync();
    }

    [Time]
    public async Task<TalnevoRequestEntity> AddRequestAsync(TalnevoRequestEntity request)
    {
        ThrowHelper.ThrowIfNull(request);

        await using TalnevoDbContext talnevoDbContext = _talnevoDbContextFactory.CreateDbContext();

        // AddAsync marks the whole reachable graph Added. After SaveChangesAsync the generated
        // keys are written back, so the returned entity carries its new Id.
        EntityEntry<TalnevoRequestEntity> result = await talnevoDbContext.Requests.AddAsync(request);
        await talnevoDbContext.SaveChangesAsync();

        return result.Entity;
    }

    [Time]
    public async Task<TalnevoRequestEntity> UpdateRequestAsync(TalnevoRequestEntity request)
    {
        ThrowHelper.ThrowIfNull(request);

        await using TalnevoDbContext talnevoDbContext = _talnevoDbContextFactory.CreateDbContext();

        // These helpers run before Update, so their changes to related rows are saved in the same
        // SaveChangesAsync as the request itself.
        talnevoDbContext.UpdateAttachments(request);
        talnevoDbContext.RemoveDeletedHardware(request);
        talnevoDbContext.UpdateBillingData(request);
        talnevoDbContext.UpdateIdp(request);
        talnevoDbContext.UpdateApplicant(request);

        // Update only touches entities it is handed, so a part set to null would leave its old row
        // in place; the existing rows for this request are queried and marked Deleted instead.
        if (request.Psd2Data is null)
        {
            talnevoDbContext.RemoveRange(talnevoDbContext.Psd2Data.Where(x => x.RequestId == request.Id));
        }

        if (request.ActingOnBehalfPerson is null)
        {
            talnevoDbContext.RemoveRange(talnevoDbContext.ActingOnBehalfPersons.Where(x => x.RequestId == request.Id));
        }

        // Update marks the reachable entities Modified when their key is set, or Added when the
        // key still has its default of 0.
        request = talnevoDbContext.Requests.Update(request).Entity;

        await talnevoDbContext.SaveChangesAsync();
        return request;
    }

    /// <summary>
    /// Copy request
    /// </summary>
    /// <param name="request"> Source request </param>
    /// <returns> New request(copy from source) </returns>
    [Time]
    public async Task<TalnevoRequestEntity> CopyRequestEntityAsync(TalnevoRequestEntity request)
    {
        await using TalnevoDbContext talnevoDbContext = _talnevoDbContextFactory.CreateDbContext();

        // AsNoTracking returns a detached graph, so its keys can be rewritten without clashing
        // with tracked originals. Only the Id of the passed request is used.
        var existRequest = await talnevoDbContext.Requests //
                               .AsNoTracking()
                               .WithAllIncludes()
                               .FirstOrDefaultAsync(x => x.Id == request.Id)
                           ?? throw new InvalidOperationException($"Request with ID {request.Id} not found");

        // Id 0 is the default for int, so Add treats the entity as new and the database assigns a
        // key. Zeroed foreign keys are filled in from the navigations to the new parent when it is
        // saved.
        existRequest.Id = 0;

        if (existRequest.OrganizationBillingData is not null)
        {
            existRequest.OrganizationBillingData.Id = 0;
            existRequest.OrganizationBillingData.RequestId = 0;
        }

        if (existRequest.ActingOnBehalfPerson is not null)
        {
            existRequest.ActingOnBehalfPerson.Id = 0;
            existRequest.ActingOnBehalfPerson.RequestId = 0;
        }

        if (existRequest.Applicant is not null)
        {
            existRequest.Applicant.Id = 0;
            existRequest.Applicant.RequestId = 0;

            // The IDP document hangs off the applicant rather than the request, so its foreign key
            // is ApplicantId.
            if (existRequest.Applicant.IdpDocument is not null)
            {
                existRequest.Applicant.IdpDocument.Id = 0;
                existRequest.Applicant.IdpDocument.ApplicantId = 0;
            }
        }

        if (existRequest.Psd2Data is not null)
        {
            existRequest.Psd2Data.Id = 0;
            existRequest.Psd2Data.RequestId = 0;
        }

        // The master request and each slave request are reset through the same helper, so every
        // certificate request in the copy starts unprocessed.
        ClearCertificatedRequestEntity(existRequest.MasterRequest);

        foreach (SlaveCertificateRequestEntity slaveCertificateRequestEntity in existRequest.SlaveRequests)
        {
            ClearCertificatedRequestEntity(slaveCertificateRequestEntity);
        }

        foreach (HardwareEntity hardwareEntity in existRequest.AdditionalHardware)
        {
            hardwareEntity.Id = 0;
            hardwareEntity.RequestId = 0;
        }

        foreach (AttachmentEntity attachment in existRequest.Attachments)
        {
            attachment.Id = 0;
            attachment.RequestId = 0;
        }


        // Add inserts the whole graph in one SaveChangesAsync, and the returned entity holds the
        // new ids.
        existRequest = talnevoDbContext.Add(existRequest).Entity;
        await talnevoDbContext.SaveChangesAsync();

        return existRequest;
    }

    /// <summary>
    /// Resets a certificate request to a fresh unsent state. Its keys, CA request id, process
    /// state, issued certificate and error are cleared, and its state goes back to
    /// WaitForProcessing.
    /// </summary>
    internal static void ClearCertificatedRequestEntity(CertificateRequestBase request)
    {
        request.Id = 0;
        request.RequestId = 0;
        request.CallOpicaRequest = null;
        request.Error = null;
        request.CaProcessState = null;
        request.IssuedCertificate = null;
        request.CaRequestId = null;
        request.State = CertificateRequestStateType.WaitForProcessing;
    }

    [Time]
    public async Task DeleteRequestAsync(TalnevoRequestEntity request)
    {
        ThrowHelper.ThrowIfNull(request);

        await using TalnevoDbContext talnevoDbContext = _talnevoDbContextFactory.CreateDbContext();

        // Attach marks the passed graph Unchanged, so every entity of it can be marked Deleted
        // without loading it first. The parts' keys are NoAction, so they are deleted together with
        // the request, and cascading waits for SaveChanges, when all of them are marked.
        talnevoDbContext.ChangeTracker.CascadeDeleteTiming = CascadeTiming.OnSaveChanges;
        talnevoDbContext.Attach(request);
        // ToList takes a snapshot of the tracked entries before their states are changed, so the
        // loop walks a fixed list.
        foreach (EntityEntry entry in talnevoDbContext.ChangeTracker.Entries().ToList())
        {
            entry.State = EntityState.Deleted;
        }

        await talnevoDbContext.SaveChangesAsync();
    }

    [Time]
    public async Task<TalnevoRequestEntity?> GetRequestByIdAsync(int id)
    {
        _logger.LogDebug("Getting request by ID: {Id}", id);
        await using TalnevoDbContext talnevoDbContext = _talnevoDbContextFactory.CreateDbContext();

        // Returns null when no request has this id.
        var result = await talnevoDbContext.Requests //
            .AsNoTracking()
            .AsQueryable()
            .WithAllIncludes()
            .AsSplitQuery()
            .FirstOrDefaultAsync(x => x.Id == id);


        return result;
    }


    [Time]
    public async Task<IReadOnlyList<BasicRequestInfo>> GetAllRequestInformationsAsync(GetRequestsFilter? filter = null)
    {
        _logger.LogDebug("Getting all request informations");
        await using TalnevoDbContext talnevoDbContext = _talnevoDbContextFactory.CreateDbContext();

        // The projection reads only these columns. The error flag is true unless RegexUtils
        // reports ErrorsJson as null or an empty JSON array.
        return await talnevoDbContext.Requests //
            .AsNoTracking()
            .AsQueryable()
            .WithFilter(filter)
           .Select(x => new BasicRequestInfo(x.Id, x.MasterRequest.CaRequestId, x.CommonName, x.State,
                !RegexUtils.IsNullEmptyJsonArray(x.ErrorsJson)))
            .ToListAsync();
    }

    [Time]
    public async Task<BasicRequestInfo?> GetRequestInformationsAsync(int id)
    {
        _logger.LogDebug("Getting request informations for request with ID: {Id}", id);
        await using TalnevoDbContext talnevoDbContext = _talnevoDbContextFactory.CreateDbContext();

        // FirstOrDefaultAsync returns null when no request has this id.
        var result = await talnevoDbContext.Requests //
            .AsNoTracking()
            .AsQueryable()
            .Select(x => new
            {
                x.Id,
                x.MasterRequest.CaRequestId,
                x.CommonName,
                x.State,
                x.ErrorsJson
            })
            .FirstOrDefaultAsync(x => x.Id == id);

        if (result is null)
        {
            return null;
        }

        // The error flag is worked out in memory from the raw ErrorsJson that the query returned.
        var requestInformations =
            new BasicRequestInfo(result.Id, result.CaRequestId, result.CommonName, result.State,
                !RegexUtils.IsNullEmptyJsonArray(result.ErrorsJson));

        return requestInformations;
    }

    [Time]
    public async Task<TalnevoRequestEntity?> FindByCaIdAsync(string? caId)
    {
        await using TalnevoDbContext talnevoDbContext = _talnevoDbContextFactory.CreateDbContext();

        // A request matches when its master or any of its slave requests has this CA request id.
        // With a null caId, EF's null comparison matches requests where one of them has no CA id.
        TalnevoRequestEntity? existingRequest = await talnevoDbContext.Requests //
            .WithAllIncludes()
            .AsSplitQuery()
            .FirstOrDefaultAsync(x =>
                x.MasterRequest.CaRequestId == caId || x.SlaveRequests.Any(x => x.CaRequestId == caId));

        return existingRequest;
    }
}
