namespace ZALBERIO.Abstractions.Services.CA;

/// <summary>
/// The identity provider; the base has the same name apart from case, hence the fully qualified base type.
/// </summary>
public interface IIdpConnector : RAConnection.Abstraction.IIdPConnector
{
}
