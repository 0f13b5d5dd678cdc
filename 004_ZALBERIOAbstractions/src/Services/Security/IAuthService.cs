/*
 * Defines the login progress steps and the login contract. The signatures chain: the last login
 * CertificatePair feeds GetLoginInformationAsync, and its OperatorInfoWithCertificate goes with an
 * RA code to LoginAsync.
 */
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Models.UserSettings;

namespace ZALBERIO.Abstractions.Services.Security;

public enum LoginProgress
{
    Login,
    LoadQscd,
    LoadPlugins,
    UpdateUsedCert,
    /// <summary>
    /// Each alias shares a base value, for example LOADED_QSCD_DEVICES equals LoadPlugins (2), so a
    /// progress report cannot tell them apart.
    /// </summary>
    STARTING = Login,
    StartingOperator = Login,
    LoginStarted = Login,
    PROCESSED_RA_LIST = LoadQscd,
    LoadingQscdDevices = LoadQscd,
    LOADED_QSCD_DEVICES = LoadPlugins,
    LoadingPlugins = LoadPlugins,
    LOADED_PLUGINS = UpdateUsedCert,
    UpdatingOpratorCertificate = UpdateUsedCert,
    UpdatingOpraCert = UpdateUsedCert
}

public interface IAuthService
{
    Task<CertificatePair> GetLastLoginCertificateAsync();
    Task<OperatorInfoWithCertificate> GetLoginInformationAsync(CertificatePair certificate);
    Task LoginAsync(OperatorInfoWithCertificate operatorInfo, CodeRA selectedRaCode);

    Task LoginAsync(OperatorInfoWithCertificate operatorInfo, CodeRA selectedRaCode,
        IProgress<LoginProgress> progress);

    void Logout();
}
