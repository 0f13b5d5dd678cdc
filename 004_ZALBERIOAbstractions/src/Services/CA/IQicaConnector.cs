using RAConnection.Abstraction;

namespace ZALBERIO.Abstractions.Services.CA;

/// <summary>
/// The qualified certification server; DI also hands it out as the keyed DorteLorConnector "qicaConnector".
/// </summary>
public interface IQicaConnector : DorteLorConnector
{
}
