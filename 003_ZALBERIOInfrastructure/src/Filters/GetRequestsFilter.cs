namespace ZALBERIO.Infrastructure.Filters;

/// <summary>
/// Nullable criteria narrow the request list. The process state range is a System.Range, so its
/// bounds are Index values that may also count from the end.
/// </summary>
public class GetRequestsFilter
{
    /// <summary>
    /// Gets or sets the request identifier, which is unique across all requests.
    /// </summary>
    public string? RequestID { get; set; }

    /// <summary>
    /// Gets or sets the unique internal identifier of the request stored in the RA database.
    /// </summary>
    public int? Id { get; set; }

    /// <summary>
    /// Gets or sets the common name for the certificate request.
    /// </summary>
    public string? CommonName { get; set; }

    /// <summary>
    /// Id is the first member, so an unset OrderBy sorts by Id.
    /// </summary>
    public enum OrderByProperty
    {
        Id,
        RequestID,
        CommonName,
    }

    /// <summary>
    /// Gets or sets the property to sort results by.
    /// </summary>
    public OrderByProperty OrderBy { get; set; }

    /// <summary>
    /// Gets or sets the direction to sort results in.
    /// </summary>
    public Order Order { get; set; }

    /// <summary>
    /// Gets or sets the range of process states to filter by.
    /// </summary>
    /// <remarks>
    /// The start of the range is inclusive, the end of the range is exclusive.
    /// </remarks>
    public Range? RequestProcessStateRange { get; set; }
}
