namespace ZALBERIO.Abstractions.Services.Utils;

/// <summary>
///     Factory for creating helpdesk archives
/// </summary>
public interface IHelpdeskArchiveFactory
{
    /// <summary>
    ///     Creates a helpdesk archive at the given directory
    /// </summary>
    /// <param name="dstDir">Directory path</param>
    /// <returns><value>True</value> if operation was successful, <value>false</value> if otherwise</returns>
    Task<bool> TryCreateAsync(string dstDir);
}
