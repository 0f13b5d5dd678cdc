/*
 * Pushes RA restrictions and the list of RA codes into configuration held in memory.
 */
using ZALBERIO.Abstractions.Models.Security;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZALBERIO.Abstractions.Models.Configuration;

public interface IInMemoryConfigurationProvider
{
    void UpdateRaRestrictions(RaRestrictions data);
    void UpdateRaCodes(IList<RaOptions.RaDetail> codes);
}
