// Stand-in for ICASCardCryptoNet (outside smart-card library): its card interface, the DalneVo
// card operations.
namespace ICASCardCryptoNet;

public interface ISCardCrypto : DalneVo.ISCardCrypto
{
}
