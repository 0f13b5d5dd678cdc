using ZALBERIO.Abstractions.Models.Request;
using System.Collections.Generic;

namespace ZALBERIO.Abstractions.Services.Request;

/// <summary>
///     Abstraction for loading RA-specific validators and configure them accordingly
/// </summary>
public interface ICertificateRequestValidatorProvider
{
    /// <summary>
    ///     Loads all validators from the RA plugins
    /// </summary>
    /// <returns>Collection of validators</returns>
    IReadOnlyList<ICertificateRequestValidator> LoadValidators();
}
