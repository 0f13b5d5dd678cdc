// Stand-in for ICASCardCryptoNet.WinSmartCard (outside smart-card library, the PC/SC reader list):
// the readers are the folders of the software card store (DalneVo.CardStore).
using DalneVo;

namespace ICASCardCryptoNet.WinSmartCard;

public class WinSCard
{
    private bool _established;

    public void EstablishContext()
    {
        _established = true;
    }

    public string[] ListReaders()
        => _established
            ? CardStore.ListReaders()
            : throw new InvalidOperationException("EstablishContext was not called.");
}
