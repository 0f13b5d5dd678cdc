/*
 * Query and context extensions for request entities. WithFilter narrows and sorts a request query
 * from a filter, and WithAllIncludes eagerly loads the related entities. The remaining methods
 * reconcile child rows in the database with an in-memory request. Attachments and hardware rows
 * that the request no longer lists are marked Deleted, which takes effect on the next save.
 * Billing data, applicant and IdP document rows go through ExecuteDelete, which runs against the
 * database at once without waiting for a save.
 */
using ZALBERIO.Infrastructure.Entities.Request;
using ZALBERIO.Infrastructure.Filters;
using Microsoft.EntityFrameworkCore;

namespace ZALBERIO.Infrastructure.Repositories.Request;

internal static class RequestQueryExtensions
{
    public static IQueryable<TalnevoRequestEntity> WithFilter(this IQueryable<TalnevoRequestEntity> query, GetRequestsFilter filter)
    {
        // A null filter returns the query unfiltered and unsorted.
        if (filter == null)
        {
            return query;
        }

        // Each filter that is set adds its own Where, so all set criteria must match.
        if (!filter.RequestID.IsNullOrEmpty())
        {
            query = query.Where(x => x.MasterRequest.CaRequestId == filter.RequestID);
        }

        if (!filter.CommonName.IsNullOrEmpty())
        {
            query = query.Where(x => x.CommonName == filter.CommonName);
        }

        if (filter.Id != null)
        {
            query = query.Where(x => x.Id == filter.Id.Value);
        }

        if (filter.RequestProcessStateRange != null)
        {
            // The range is half-open, with Start included and End excluded: a range of 2..5 keeps
            // state values 2, 3 and 4.
            query = query.Where(x => x.State >= filter.RequestProcessStateRange.Value.Start.Value && x.State < filter.RequestProcessStateRange.Value.End.Value);
        }

        // Any order value other than Ascending sorts descending.
        if (filter.Order == Order.Ascending)
        {
            // An OrderBy value that matches no case leaves the query in its current order.
            query = filter.OrderBy switch
            {
                GetRequestsFilter.OrderByProperty.RequestID => query.OrderBy(x => x.MasterRequest.CaRequestId),
                GetRequestsFilter.OrderByProperty.CommonName => query.OrderBy(x => x.CommonName),
                GetRequestsFilter.OrderByProperty.Id => query.OrderBy(x => x.Id),
                _ => query
            };
        }
        else
        {
            query = filter.OrderBy switch
            {
                GetRequestsFilter.OrderByProperty.RequestID => query.OrderByDescending(x => x.MasterRequest.CaRequestId),
                GetRequestsFilter.OrderByProperty.CommonName => query.OrderByDescending(x => x.CommonName),
                GetRequestsFilter.OrderByProperty.Id => query.OrderByDescending(x => x.Id),
                _ => query
            };
        }

        return query;
    }

    public static IQueryable<TalnevoRequestEntity> WithAllIncludes(this IQueryable<TalnevoRequestEntity> q)
    {
        // MasterRequest, Applicant and SlaveRequests are included twice because each ThenInclude
        // only extends the Include just before it, so every nested branch needs its own Include.
        return q
            .Include(x => x.MasterRequest)
            .ThenInclude(x => x.Error)
            .Include(x => x.MasterRequest)
            .ThenInclude(x => x.CallOpicaRequest)
            .Include(x => x.Applicant)
            .ThenInclude(x => x.Address)
            .Include(x => x.Applicant)
            .ThenInclude(x => x.IdpDocument)
            .Include(x => x.ActingOnBehalfPerson)
            .Include(x => x.OrganizationBillingData)
            .ThenInclude(x => x.Address)
            .Include(x => x.Psd2Data)
            .Include(x => x.SlaveRequests)
            .ThenInclude(x => x.Error)
            .Include(x => x.SlaveRequests)
            .ThenInclude(x => x.CallOpicaRequest)
            .Include(x => x.Attachments)
            .Include(x => x.AdditionalHardware);
    }

    public static void UpdateAttachments(this TalnevoDbContext ctx, TalnevoRequestEntity request)
    {
        // Each stored attachment of this request is matched by Id against the request's list. Rows
        // still listed are detached, so the copy loaded here is not tracked alongside the
        // request's own instance with the same Id.
        foreach (var item in ctx.Attachments.Where(x => x.RequestId == request.Id))
        {
            if (!request.Attachments.Any(x => x.Id == item.Id))
            {
                ctx.Entry(item).State = EntityState.Deleted;
            }
            else
            {
                ctx.Entry(item).State = EntityState.Detached;
            }
        }
    }

    public static void RemoveDeletedHardware(this TalnevoDbContext ctx, TalnevoRequestEntity request)
    {
        // Same reconciliation as for attachments, applied to the request's hardware rows.
        foreach (var item in ctx.Hardware.Where(x => x.RequestId == request.Id))
        {
            if (!request.AdditionalHardware.Any(x => x.Id == item.Id))
            {
                ctx.Entry(item).State = EntityState.Deleted;
            }
            else
            {
                ctx.Entry(item).State = EntityState.Detached;
            }
        }
    }

    public static void UpdateBillingData(this TalnevoDbContext ctx, TalnevoRequestEntity request)
    {
        if (request.OrganizationBillingData == null)
        {
            // because of the optional relation, EF does not handle automatic deletion of orphan child entities.
            ctx.Organizations.Where(x => x.RequestId == request.Id).ExecuteDelete();
        }
    }

    public static void UpdateApplicant(this TalnevoDbContext ctx, TalnevoRequestEntity request)
    {
        if (request.Applicant == null)
        {
            // The delete is keyed by request Id, so it removes every applicant row of this
            // request.
            ctx.Applicants.Where(x => x.RequestId == request.Id).ExecuteDelete();
        }
    }

    public static void UpdateIdp(this TalnevoDbContext ctx, TalnevoRequestEntity request)
    {
        // This only runs when the applicant exists but has no IdP document. When the applicant
        // itself is gone, UpdateApplicant removes the applicant row instead.
        if (request.Applicant != null && request.Applicant.IdpDocument == null)
        {
            ctx.IdPDocuments.Where(x => x.ApplicantId == request.Applicant.Id).ExecuteDelete();
        }
    }
}
