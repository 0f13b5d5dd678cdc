/*
 * Wraps the card-crypto library's static factory so callers get ISCardCrypto instances through an
 * injectable interface, optionally for a named reader.
 */
using ICASCardCryptoNet;

namespace ZALBERIO.Models.Factories;

public class SCardCryptoFactory : ISCardCryptoFactory
{
    /// <inheritdoc />
    public ISCardCrypto Create()
    {
        return ICASCardCryptoNet.ISCardCryptoFactory.GetInstance();
    }

    /// <inheritdoc />
    public ISCardCrypto Create(string readerName)
    {
        return ICASCardCryptoNet.ISCardCryptoFactory.GetInstance(readerName: readerName);
    }
}
