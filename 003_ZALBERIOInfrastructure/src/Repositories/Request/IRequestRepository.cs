/*
 * Declares the asynchronous operations on stored TalnevoRequestEntity rows: lookup by integer Id
 * or by a CA identifier string, filtered listing, add, update, delete and copy, plus lighter
 * BasicRequestInfo projections of the same requests.
 */
using ZALBERIO.Infrastructure.Entities.Request;
using ZALBERIO.Infrastructure.Filters;

namespace ZALBERIO.Infrastructure.Repositories.Request;

public interface IRequestRepository
{
    /// <summary>
    /// May return null, as may FindByCaIdAsync and GetRequestInformationsAsync.
    /// </summary>
    Task<TalnevoRequestEntity?> GetRequestByIdAsync(int id);

    Task<List<TalnevoRequestEntity>> GetAllRequestsAsync(GetRequestsFilter? filter = null);

    Task<TalnevoRequestEntity> AddRequestAsync(TalnevoRequestEntity request);

    Task<TalnevoRequestEntity> UpdateRequestAsync(TalnevoRequestEntity request);

    Task DeleteRequestAsync(TalnevoRequestEntity request);

    Task<IReadOnlyList<BasicRequestInfo>> GetAllRequestInformationsAsync(GetRequestsFilter? filter = null);

    Task<BasicRequestInfo?> GetRequestInformationsAsync(int id);

    Task<TalnevoRequestEntity?> FindByCaIdAsync(string caId);

    Task<TalnevoRequestEntity> CopyRequestEntityAsync(TalnevoRequestEntity request);
}
