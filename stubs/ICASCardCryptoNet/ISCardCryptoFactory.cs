// Stand-in for ICASCardCryptoNet (outside smart-card library): the factory of card connections,
// here over the software card store (DalneVo.CardStore).
namespace ICASCardCryptoNet;

public static class ISCardCryptoFactory
{
    /// <summary>A connection to the card in the reader; without a reader, to the first reader that holds a card.</summary>
    public static ISCardCrypto GetInstance(string? readerName = null)
        => new SoftCardCrypto(readerName);
}
