/*
 * Carries nullable certificate search criteria plus a sort key and direction, passed to
 * ICertificateRepository.GetCertificateHistoryAsync.
 */
namespace ZALBERIO.Infrastructure.Filters;

public class CertificateFilter
{
    public int? Id { get; set; }

    public string? Subject { get; set; }

    public string? Issuer { get; set; }

    public string? SerialNumber { get; set; }

    public string? Thumbprint { get; set; }

    public DateTime? NotBefore { get; set; }

    public DateTime? NotAfter { get; set; }

    public DateTime? AdditionTime { get; set; }

    public bool? OnlyTimeValid { get; set; }

    public enum OrderByProperty
    {
        Id,
        Subject,
        Issuer,
        SerialNumber,
        Thumbprint,
        NotBefore,
        NotAfter,
        AdditionTime,
    }

    /// <summary>
    /// When not set, OrderBy is Id and Order is Ascending, the first members of their enums.
    /// </summary>
    public OrderByProperty OrderBy { get; set; }

    public Order Order { get; set; }
}
