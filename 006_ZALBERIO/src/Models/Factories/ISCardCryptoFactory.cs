using ICASCardCryptoNet;

namespace ZALBERIO.Models.Factories;

/// <summary>
/// Creates the card access object, for the first present card or for the card in a named reader.
/// </summary>
public interface ISCardCryptoFactory
{
    ISCardCrypto Create();

    ISCardCrypto Create(string readerName);
}
