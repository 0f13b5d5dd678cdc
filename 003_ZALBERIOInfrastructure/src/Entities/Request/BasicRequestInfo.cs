using ZALBERIO.Infrastructure.Utils;

namespace ZALBERIO.Infrastructure.Entities.Request;

/// <summary>
/// Represents basic information about a certificate request.
/// </summary>
public class BasicRequestInfo
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BasicRequestInfo"/> class.
    /// </summary>
    public BasicRequestInfo(int id, string requestId, string commonName, int state, bool isError)
    {
        this.Id = id;
        this.RequestId = requestId;
        this.CommonName = commonName;
        this.State = state;
        this.IsError = isError;
    }

    /// <summary>
    /// IsError is true exactly when RegexUtils.IsNullEmptyJsonArray(errors) is false. The errors
    /// text is reduced to this flag here and is not kept.
    /// </summary>
    public BasicRequestInfo(int id, string requestId, string commonName, int state, string? errors)
        : this(id, requestId, commonName, state, !RegexUtils.IsNullEmptyJsonArray(errors))
    {
    }

    /// <summary>
    /// Internal database Id, distinct from the RequestId string.
    /// </summary>
    public int Id { get; }

    /// <summary>
    /// Gets the request identifier, which is unique across all requests.
    /// </summary>
    public string RequestId { get; }

    /// <summary>
    /// Gets the common name for the certificate request.
    /// </summary>
    public string CommonName { get; }

    /// <summary>
    /// Gets the current state of the request from the certificate request process perspective.
    /// </summary>
    public int State { get; }

    /// <summary>
    /// Gets a value indicating whether any sub-request encountered an error.
    /// </summary>
    public bool IsError { get; }
}
