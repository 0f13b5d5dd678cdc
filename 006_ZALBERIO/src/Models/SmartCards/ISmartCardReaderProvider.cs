using System.Threading.Tasks;

namespace ZALBERIO.Models.SmartCards;

/// <summary>
/// Lists the names of the smart card readers attached to this machine.
/// </summary>
public interface ISmartCardReaderProvider
{
    Task<string[]> GetReadersAsync();
}
