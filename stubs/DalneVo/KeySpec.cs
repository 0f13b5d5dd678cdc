// Stand-in for DalneVo (outside smart-card crypto library): the key specification of a card key.
// The values match ZALBERIO.Abstractions.Services.SmartCards.KeySpec, which callers cast to this enum.
namespace DalneVo;

public enum KeySpec
{
    AtKeyexchange = 1,
    AtSignature = 2,
    AtAuthentication = 3,
    XSignatureExchange = 4,
}
