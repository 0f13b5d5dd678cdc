/*
 * Stores string values by key in a database table and treats entries whose ValidUntil lies before
 * the current local time as missing. Each method creates its own short-lived context from the
 * factory and disposes it on return, so calls share no tracked state. Expired entries are deleted
 * lazily, on the read that finds them. The TimeSpan overload of SetAsync turns a duration into an
 * absolute time and passes it to the DateTime overload.
 */
using ZALBERIO.Infrastructure.Entities.Cache;
using ZALBERIO.Infrastructure.Repositories.Cache;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZALBERIO.Infrastructure.Repositories.Cache;

public class CacheRepository : ICacheRepository
{
    private readonly IDbContextFactory<TalnevoDbContext> _dbContextFactory;
    private readonly TimeProvider _timeProvider;

    public CacheRepository(IDbContextFactory<TalnevoDbContext> dbContext, TimeProvider timeProvider)
    {
        this._dbContextFactory = dbContext;
        _timeProvider = timeProvider;
    }

    public async Task<string?> GetAsync(string key)
    {
        using TalnevoDbContext ctx = this._dbContextFactory.CreateDbContext();
        var hit = await ctx.Cache.FindAsync(key);

        if (hit != null)
        {
            var now = _timeProvider.GetLocalNow();
            // An entry with a null ValidUntil never expires here, because a comparison against
            // null is false. An expired row is deleted before returning, so later reads no longer
            // find it.
            if (now > hit.ValidUntil)
            {
                ctx.Cache.Remove(hit);
                await ctx.SaveChangesAsync();
                return null;
            }
        }

        return hit?.Value;
    }

    public async Task SetAsync(string key, string value, DateTime validUntil)
    {
        using TalnevoDbContext ctx = _dbContextFactory.CreateDbContext();
        // A time already in the past stores nothing and leaves any existing entry for the key
        // unchanged.
        if (validUntil < _timeProvider.GetLocalNow())
            return;

        var hit = await ctx.Cache.FindAsync(key);
        if (hit == null)
        {
            ctx.Cache.Add(new CacheEntity(key, value, validUntil));
        }
        else
        {
            hit.ValidUntil = validUntil;
            hit.Value = value;
        }

        await ctx.SaveChangesAsync();
    }

    /// <summary>
    /// Sets a value without an expiry. On an existing entry any earlier ValidUntil is cleared too.
    /// </summary>
    public async Task SetAsync(string key, string value)
    {
        using TalnevoDbContext ctx = _dbContextFactory.CreateDbContext();
        var hit = await ctx.Cache.FindAsync(key);
        if (hit == null)
        {
            ctx.Cache.Add(new CacheEntity(key, value));
        }
        else
        {
            hit.ValidUntil = null;
            hit.Value = value;
        }

        await ctx.SaveChangesAsync();
    }

    public async Task SetAsync(string key, string value, TimeSpan validFor)
        => await SetAsync(key, value, _timeProvider.GetLocalNow().Add(validFor).LocalDateTime);

    public async Task ClearAsync(string key)
    {
        using TalnevoDbContext ctx = _dbContextFactory.CreateDbContext();
        var hit = await ctx.Cache.FindAsync(key);
        if (hit != null)
        {
            ctx.Cache.Remove(hit);
            await ctx.SaveChangesAsync();
        }
    }
}
