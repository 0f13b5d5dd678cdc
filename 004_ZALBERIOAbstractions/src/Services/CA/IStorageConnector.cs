namespace ZALBERIO.Abstractions.Services.CA;

/// <summary>
/// The document storage; has the same simple name as its base, hence the fully qualified base type.
/// </summary>
public interface IStorageConnector : RAConnection.Abstraction.IStorageConnector
{
}
