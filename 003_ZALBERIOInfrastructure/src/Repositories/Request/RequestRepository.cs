/*
 * Holds the context factory and logger that every part of this partial repository shares, both
 * supplied through the constructor.
 */
using ZALBERIO.Guard;
using ZALBERIO.Infrastructure.Entities.Request;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace ZALBERIO.Infrastructure.Repositories.Request;

public partial class RequestRepository : IRequestRepository
{
    /// <summary>
    /// Operations create and dispose a context from this factory per call rather than keeping one
    /// open.
    /// </summary>
    private readonly IDbContextFactory<TalnevoDbContext> _talnevoDbContextFactory;
    private readonly ILogger<RequestRepository> _logger;

    public RequestRepository(IDbContextFactory<TalnevoDbContext> talnevoDbContextFactory, ILogger<RequestRepository> logger)
    {
        _talnevoDbContextFactory = talnevoDbContextFactory;
        _logger = logger;
    }
}
