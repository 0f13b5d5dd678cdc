// Stand-in for ELRIVO.ZALLELIA.Enums (outside base library): the kinds of card providers.
namespace ELRIVO.ZALLELIA.Enums;

public enum ProviderType
{
    SmartCard = 1,
}
