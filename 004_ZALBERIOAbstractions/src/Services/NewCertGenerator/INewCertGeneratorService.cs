/*
 * Runs new-request and renewal-request generation and reports the outcome as a
 * NewCertResultStatus.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace ZALBERIO.Abstractions.Services.NewCertGenerator;

public interface INewCertGeneratorService
{
    /// <summary>
    /// defaultConfigPath may be null, and extra key-value arguments go last as params.
    /// </summary>
    Task<NewCertResultStatus> CreateRequestUsingNewCertAsync(string specificConfigPath, string? defaultConfigPath = null, params KeyValuePair<string, string>[] additionalArguments);

    Task<NewCertResultStatus> CreateRenewalRequestAsync(string readerName, bool isOperatorReader, bool changeCard, string certSn, FileInfo requestFile);
}

public enum NewCertResultStatus
{
    Ok,
    Error,
    NewCertNotFound,
    ConfigFileNotFound,
    /// <summary>
    /// Each alias equals one of the four base statuses; for example, AppLocationWasNotFound equals
    /// NewCertNotFound (2).
    /// </summary>
    OtherError = Error,
    FileNotFound = NewCertNotFound,
    AppLocationWasNotFound = NewCertNotFound,
    ConfigNotFound = ConfigFileNotFound,
    ConfigSpecificNodeWasNotFound = ConfigFileNotFound
}
