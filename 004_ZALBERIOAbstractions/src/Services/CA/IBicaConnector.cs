/*
 * Adds a nullable QSCD lookup from PKCS#10 text to the same-named base connector.
 */
using System.Threading.Tasks;
using RAConnection.Abstraction;
using RAConnection.BICA.GetQSCD;

namespace ZALBERIO.Abstractions.Services.CA;

public interface IBicaConnector : RAConnection.Abstraction.IBicaConnector
{
    Task<QscdObject?> GetQscdIdAsync(string pkcs10);
}
