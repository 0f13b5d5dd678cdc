// Stand-in for ELRIVO.SmartCards (outside base library): card minidriver settings. A software card
// has no PIN cache to set; the call succeeds when the reader exists in the card store.
using DalneVo;

namespace ELRIVO.SmartCards;

public static class MinidriverUtils
{
    public static bool SetExtendedPinCache(string readerName)
        => CardStore.ListReaders().Contains(readerName);
}
