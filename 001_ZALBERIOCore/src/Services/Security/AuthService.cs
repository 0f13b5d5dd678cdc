/*
 * Signs an operator in and out by coordinating the security manager, RA configuration, QSCD device
 * provider, plugin service and certificate service. A caller first turns a certificate pair into
 * operator data with GetLoginInformationAsync, then passes the result to LoginAsync. LoginAsync
 * runs its steps in a fixed order and reports progress after each one. If any step fails, it calls
 * Logout before rethrowing, which resets the security manager and the QSCD device list.
 */
using ZALBERIO.Guard;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Security;
using static ZALBERIO.Abstractions.Models.Security.RaOptions;
using ZALBERIO.Abstractions.Models.UserSettings;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Plugins;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.Services.UserSettings;
using Microsoft.Extensions.Logging;

namespace ZALBERIO.Core.Services.Security;

public class AuthService : IAuthService
{
    private readonly ILogger<AuthService> _logger;
    private readonly SecurityManager _securityManager;
    private readonly IAuthenticationStateProvider _authenticationStateProvider;
    private readonly IPluginService _pluginService;
    private readonly ICertificateService _certificateService;
    private readonly DorteLorService _caService;
    private readonly IInMemoryConfigurationProvider _config;
    private readonly IRaSettingsService _raSettingsService;
    private readonly IQscdDeviceProvider _qscdDeviceProvider;

    public AuthService(
        ILogger<AuthService> logger,
        SecurityManager securityManager,
        IAuthenticationStateProvider authenticationStateProvider,
        IPluginService pluginService,
        ICertificateService certificateService,
        DorteLorService caService,
        IInMemoryConfigurationProvider config,
        IRaSettingsService raSettingsService,
        IQscdDeviceProvider qscdDeviceProvider)
    {
        _logger = logger;
        _securityManager = securityManager;
        _authenticationStateProvider = authenticationStateProvider;
        _pluginService = pluginService;
        _certificateService = certificateService;
        _caService = caService;
        _config = config;
        _raSettingsService = raSettingsService;
        _qscdDeviceProvider = qscdDeviceProvider;
    }

    /// <summary>
    /// Overload for callers that do not track progress; it forwards the shared handler-less
    /// Progress instance.
    /// </summary>
    public async Task LoginAsync(OperatorInfoWithCertificate operatorInfo, CodeRA selectedRaCode)
    {
        await LoginAsync(operatorInfo, selectedRaCode, _nullProgress);
    }

    public async Task LoginAsync(OperatorInfoWithCertificate operatorInfo, CodeRA selectedRaCode, IProgress<LoginProgress> progress)
    {
        // Every step sits inside the try, so a failure in any of them triggers Logout. That
        // includes saving the last used certificate, which happens only once the RA list, QSCD
        // devices and plugins have all loaded.
        try
        {
            progress.Report(LoginProgress.STARTING);

            // The callback maps each RA the operator may use to an RaDetail, taking its code and
            // its location as the city, and hands the list to the configuration. It runs only if
            // the security manager invokes it.
            await _securityManager.LoginAsync(operatorInfo, selectedRaCode, () =>
            {
                var raCodes = operatorInfo.AvailableRaCodes
                    .Select(x => new RaDetail
                    {
                        Code = x.Ra,
                        City = x.Location
                    }).ToList();
                _config.UpdateRaCodes(raCodes);
                return Task.CompletedTask;
            });

            progress.Report(LoginProgress.PROCESSED_RA_LIST);

            // Load QSCD devices
            await _qscdDeviceProvider.LoadQscdDevicesAsync();

            progress.Report(LoginProgress.LOADED_QSCD_DEVICES);

            await _pluginService.LoadPluginsAsync();

            progress.Report(LoginProgress.LOADED_PLUGINS);

            // Remember this as the last used certificate
            await _certificateService.SetLastUsedCertificateAsync(operatorInfo.Certificate);
        }
        catch
        {
            // Logout resets the security manager and clears the QSCD devices; throw; then rethrows
            // the original exception with its stack trace intact.
            Logout();

            throw;
        }
    }

    /// <summary>
    /// Throws for a null pair. Rejects an operator with no RA code or no issuable certificate type
    /// by throwing SecurityViolationException.
    /// </summary>
    public async Task<OperatorInfoWithCertificate> GetLoginInformationAsync(CertificatePair certificate)
    {
        ThrowHelper.ThrowIfNull(certificate, nameof(certificate));

        // For a twin pair, both the commercial (KC) and qualified (QC) serial numbers are logged
        // in decimal; otherwise only the commercial serial is logged.
        if (certificate.IsTwins)
        {
            _logger.LogInformation("Getting login information for certificate (KC) {KcCertSn}, (QC) {QcCertSn}",
                certificate.CommercialCertificate.SerialNumberDec, certificate.QualifiedCertificate.SerialNumberDec);
        }
        else
        {
            _logger.LogInformation("Getting login information certificate (KC) {CertSn}",
                certificate.CommercialCertificate.SerialNumberDec);
        }

        // Operator data is looked up from the commercial certificate alone, even when a qualified
        // certificate is paired with it.
        OperatorInfo operatorInfo = await _caService.GetOperatorDataAsync(certificate.CommercialCertificate);

        // The RA check runs first, so an operator with neither RA codes nor certificate types is
        // reported as OperatorCertWithoutRaCode.
        if (operatorInfo.AvailableRaCodes.Count == 0)
        {
            _logger.LogError("Selected certificate has no assigned RA code");

            throw new SecurityViolationException(SecurityViolationCode.OperatorCertWithoutRaCode);
        }

        if (operatorInfo.AllowedCertificateTypes.Count == 0)
        {
            _logger.LogError("No certificate type (certificate billing type according to BICA) could be issued with the selected certificate");

            throw new SecurityViolationException(SecurityViolationCode.OperatorCertWithoutIssueableCertTypes);
        }

        _logger.LogInformation("Login information retrieved successfully");

        return new OperatorInfoWithCertificate(operatorInfo, certificate);
    }

    /// <summary>
    /// Refreshes the certificate providers list before asking the certificate service for the
    /// stored authentication certificate; the result may be null.
    /// </summary>
    public async Task<CertificatePair?> GetLastLoginCertificateAsync()
    {
        await _certificateService.DownloadCertificateProvidersListAsync();

        return await _certificateService.GetAuthCertificateAsync();
    }

    /// <summary>
    /// LoginAsync also calls this when a login step fails, so it can run against state that was
    /// only partly set up.
    /// </summary>
    public void Logout()
    {
        _securityManager.Logout();
        _qscdDeviceProvider.ClearQscdDevices();
    }

    /// <summary>
    /// Created without a handler and never subscribed to here, so Report calls on it reach no
    /// listener; it is static and shared by every instance.
    /// </summary>
    private static readonly Progress<LoginProgress> _nullProgress = new();
}
