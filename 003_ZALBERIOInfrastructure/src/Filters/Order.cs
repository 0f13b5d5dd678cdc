namespace ZALBERIO.Infrastructure.Filters;

/// <summary>
/// Represents the direction to sort results in.
/// </summary>
public enum Order
{
    /// <summary>
    /// Ascending is the zero value, so an unset Order property means ascending.
    /// </summary>
    Ascending,
    Descending,
}
