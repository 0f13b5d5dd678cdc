/*
 * Narrows and sorts certificate queries from a CertificateFilter, once for stored certificate
 * entities and once for X509Certificate2 objects, plus a helper that appends a sequence of
 * certificates to a collection. Both Filter overloads only compose the query: each set criterion
 * adds a Where, then at most one sort is applied, and nothing runs until the caller enumerates. A
 * null filter returns the query untouched, neither filtered nor sorted. The entity overload
 * compares dates for equality, while the X509 overload treats them as bounds and can instead test
 * validity against the current time.
 */
using ZALBERIO.Infrastructure.Entities;
using ZALBERIO.Infrastructure.Entities.Certificates;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ZALBERIO.Infrastructure.Repositories.Certificates;

internal static class CertificateFilterExtensions
{
    /// <summary>
    /// Every string and date criterion is an exact equality, so a NotBefore filter only matches an
    /// entity whose NotBefore is the identical value, not a range.
    /// </summary>
    public static IQueryable<CertificateEntity> Filter(this IQueryable<CertificateEntity> q, Filters.CertificateFilter f)
    {
        if (f == null)
            return q;
        // A criterion is skipped when its string is null or empty, so an empty filter adds no
        // Where at all. Criteria that are set combine with AND.
        if (!f.Subject.IsNullOrEmpty())
            q = q.Where(x => x.Subject == f.Subject);
        if (!f.Issuer.IsNullOrEmpty())
            q = q.Where(x => x.Issuer == f.Issuer);
        if (!f.SerialNumber.IsNullOrEmpty())
            q = q.Where(x => x.SerialNumber == f.SerialNumber);
        if (!f.Thumbprint.IsNullOrEmpty())
            q = q.Where(x => x.Thumbprint == f.Thumbprint);
        if (f.NotBefore.HasValue)
            q = q.Where(x => x.NotBefore == f.NotBefore.Value);
        if (f.NotAfter.HasValue)
            q = q.Where(x => x.NotAfter == f.NotAfter.Value);
        // Only Ascending sorts upward, and any other Order value falls through to descending. An
        // OrderBy value with no case leaves the query unsorted. Only a single key is applied, with
        // no secondary key to break ties.
        switch(f.Order)
        {
            case Filters.Order.Ascending:
                switch(f.OrderBy)
                {
                    case Filters.CertificateFilter.OrderByProperty.Subject:
                        q = q.OrderBy(x => x.Subject);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.Issuer:
                        q = q.OrderBy(x => x.Issuer);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.SerialNumber:
                        q = q.OrderBy(x => x.SerialNumber);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.Thumbprint:
                        q = q.OrderBy(x => x.Thumbprint);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.NotBefore:
                        q = q.OrderBy(x => x.NotBefore);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.NotAfter:
                        q = q.OrderBy(x => x.NotAfter);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.AdditionTime:
                        q = q.OrderBy(x => x.AdditionTime);
                        break;
                }
                break;

            default:
                switch (f.OrderBy)
                {
                    case Filters.CertificateFilter.OrderByProperty.Subject:
                        q = q.OrderByDescending(x => x.Subject);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.Issuer:
                        q = q.OrderByDescending(x => x.Issuer);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.SerialNumber:
                        q = q.OrderByDescending(x => x.SerialNumber);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.Thumbprint:
                        q = q.OrderByDescending(x => x.Thumbprint);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.NotBefore:
                        q = q.OrderByDescending(x => x.NotBefore);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.NotAfter:
                        q = q.OrderByDescending(x => x.NotAfter);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.AdditionTime:
                        q = q.OrderByDescending(x => x.AdditionTime);
                        break;
                }
                break;
        }
        // Returns the composed query, which has not yet been executed.
        return q;
    }

    public static IQueryable<System.Security.Cryptography.X509Certificates.X509Certificate2> Filter(this IQueryable<System.Security.Cryptography.X509Certificates.X509Certificate2> q, Filters.CertificateFilter f, TimeProvider timeProvider)
    {
        if (f is null)
            return q;

        if (!f.Subject.IsNullOrEmpty())
            q = q.Where(x => x.Subject == f.Subject);
        if (!f.Issuer.IsNullOrEmpty())
            q = q.Where(x => x.Issuer == f.Issuer);
        if (!f.SerialNumber.IsNullOrEmpty())
            q = q.Where(x => x.SerialNumber == f.SerialNumber);
        if (!f.Thumbprint.IsNullOrEmpty())
            q = q.Where(x => x.Thumbprint == f.Thumbprint);
        // The explicit bounds apply only while OnlyTimeValid is unset, and they describe a window
        // the certificate must cover. With NotBefore at day 10 and NotAfter at day 20, a
        // certificate valid from day 5 to day 30 passes, but one starting on day 12 does not.
        if (f.NotBefore.HasValue && !f.OnlyTimeValid.HasValue)
            q = q.Where(x => x.NotBefore <= f.NotBefore.Value);
        if (f.NotAfter.HasValue && !f.OnlyTimeValid.HasValue)
            q = q.Where(x => x.NotAfter >= f.NotAfter.Value);
        // When OnlyTimeValid is set it replaces both bounds. True keeps certificates whose
        // validity period contains now, and false keeps the rest: those not yet valid or already
        // expired.
        if (f.OnlyTimeValid.HasValue)
        {
            // The clock is read inside the predicate, so the time used is the time of enumeration
            // rather than of the Filter call. Each comparison reads the clock separately.
            if (f.OnlyTimeValid.Value)
                q = q.Where(x => x.NotBefore <= timeProvider.GetLocalNow() && x.NotAfter >= timeProvider.GetLocalNow());
            else q = q.Where(x => x.NotBefore > timeProvider.GetLocalNow() || x.NotAfter < timeProvider.GetLocalNow());
        }
        switch (f.Order)
        {
            case Filters.Order.Ascending:
                // Mirrors the entity sort but has no AdditionTime case, so ordering by
                // AdditionTime leaves this query unsorted.
                switch (f.OrderBy)
                {
                    case Filters.CertificateFilter.OrderByProperty.Subject:
                        q = q.OrderBy(x => x.Subject);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.Issuer:
                        q = q.OrderBy(x => x.Issuer);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.SerialNumber:
                        q = q.OrderBy(x => x.SerialNumber);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.Thumbprint:
                        q = q.OrderBy(x => x.Thumbprint);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.NotBefore:
                        q = q.OrderBy(x => x.NotBefore);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.NotAfter:
                        q = q.OrderBy(x => x.NotAfter);
                        break;
                }
                break;

            default:
                switch (f.OrderBy)
                {
                    case Filters.CertificateFilter.OrderByProperty.Subject:
                        q = q.OrderByDescending(x => x.Subject);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.Issuer:
                        q = q.OrderByDescending(x => x.Issuer);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.SerialNumber:
                        q = q.OrderByDescending(x => x.SerialNumber);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.Thumbprint:
                        q = q.OrderByDescending(x => x.Thumbprint);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.NotBefore:
                        q = q.OrderByDescending(x => x.NotBefore);
                        break;
                    case Filters.CertificateFilter.OrderByProperty.NotAfter:
                        q = q.OrderByDescending(x => x.NotAfter);
                        break;
                }
                break;
        }
        return q;
    }

    /// <summary>
    /// Adds the certificates one at a time in the order the sequence yields them, enumerating it
    /// once.
    /// </summary>
    public static void AddRange(this System.Security.Cryptography.X509Certificates.X509Certificate2Collection c, IEnumerable<System.Security.Cryptography.X509Certificates.X509Certificate2> certs)
    {
        foreach (var cert in certs)
            c.Add(cert);
    }
}
