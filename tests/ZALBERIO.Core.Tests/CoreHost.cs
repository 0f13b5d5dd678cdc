/*
 * Assembles a dependency-injection container for the core services from an in-memory configuration
 * layered under two authenticated settings sources, so each test gets its own provider, temp
 * folder tree and database environment. The constructor fills defaults, applies the caller's
 * settings and registrations, builds the provider, and only then initializes the database settings
 * provider with services resolved from it. LoginAsync migrates the database before logging in.
 * Dispose disposes the provider before deleting the folders. The small classes below return fixed
 * routes, refuse every card call and return localization keys unchanged.
 */
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Database;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.Services.SmartCards;
using ZALBERIO.Abstractions.Services.UserSettings;
using ZALBERIO.Core;
using ZALBERIO.Core.Configuration;
using ZALBERIO.Core.Services.CA;
using ZALBERIO.Core.Services.Database;
using ZALBERIO.Core.Services.Request;
using ZALBERIO.Core.Services.Security;
using ZALBERIO.Core.Services.UserSettings;
using ZALBERIO.Infrastructure;
using ZALBERIO.Infrastructure.Repositories.Certificates;
using ZALBERIO.Infrastructure.Repositories.UserSettings;

namespace ZALBERIO.Core.Tests;

/// <summary>
/// The part of the program's container (006 App and DiExtensions) that the core services need, with test
/// settings: the CA servers' Urls and the plug-in folder point into a temp folder, the database into a
/// fresh environment folder. Where 006 registers its own classes (routes, card readers, localizer) a small
/// test class stands in.
/// </summary>
internal sealed class CoreHost : IDisposable
{
    /// <summary>
    /// One section name is shared by both authenticated configuration sources, the RaOptions
    /// binding and the in-memory provider registered below, so RaOptions binds the values those
    /// sources supply.
    /// </summary>
    private const string RA_SECTION = "Ra";
    /// <summary>
    /// A new GUID in "N" form gives each host its own environment name. AddInfrastructure receives
    /// it, and Dispose rebuilds the same database folder path from it to delete that folder.
    /// </summary>
    private readonly string _environment = "CoreTests-" + Guid.NewGuid().ToString("N");

    public CoreHost(Dictionary<string, string?>? settings = null, Action<IServiceCollection>? configure = null)
    {
        // CreateTempSubdirectory adds a random suffix to the prefix, so two hosts never share a
        // Root; Dispose deletes everything under it.
        Root = Directory.CreateTempSubdirectory("zalberio-core-").FullName;
        // The plug-in folder exists even when empty, and tests write or copy plug-ins into it
        // before the plug-in services read it.
        Directory.CreateDirectory(PluginDirectory);
        string ca = Path.Combine(Root, "ca");
        // The CA endpoints are folder paths under Root/ca rather than network addresses; Otp4ev
        // reuses the sica path.
        var values = new Dictionary<string, string?>
        {
            ["AppOptions:Urls:Test:Sica"] = Path.Combine(ca, "sica"),
            ["AppOptions:Urls:Test:Qica"] = Path.Combine(ca, "qica"),
            ["AppOptions:Urls:Test:Bica"] = Path.Combine(ca, "bica"),
            ["AppOptions:Urls:Test:Storage"] = Path.Combine(ca, "storage"),
            ["AppOptions:Urls:Test:IdP"] = Path.Combine(ca, "idp"),
            ["AppOptions:Urls:Test:Otp4ev"] = Path.Combine(ca, "sica"),
            ["Security:AllowSoftwareCertificateProvider"] = "true",
            ["Plugins:PluginDirectory"] = PluginDirectory,
        };
        // Caller settings are copied over the defaults key by key, so a caller key replaces a
        // default value, and new keys such as Plugins:LoadUnlistedPlugins are simply added.
        foreach (var (key, value) in settings ?? [])
            values[key] = value;

        // Sources added later win for the same key, so the two authenticated sources override
        // in-memory values under the Ra section.
        var configuration = new ConfigurationBuilder()
            .AddInMemoryCollection(values)
            .Add(new InMemoryAuthenticatedConfigurationSource(RA_SECTION))
            .Add(new AuthenticatedRaSettingsDbConfigurationSource(RA_SECTION))
            .Build();

        // The registrations run in the same order as the program's startup: infrastructure tied to
        // this host's environment, plug-ins from the Plugins section, request parsing and core
        // services, then the RaOptions change notifier and the key-returning localizer.
        var services = new ServiceCollection()
            .AddSingleton<IConfiguration>(configuration)
            .AddLogging()
            .AddInfrastructure(_environment)
            .AddPlugins("Plugins")
            .AddRequestParsing()
            .AddCoreServices()
            // 006 AddConfigurations
            .AddSingleton<IConfigurationChangedNotifier<RaOptions>, RaSettingsChangedNotifier>()
            .AddSingleton<IStringLocalizer, TestLocalizer>();
        services.AddOptions<CommonCacheOptions>().BindConfiguration("Caching");
        services.AddOptions<SecurityAndCertificatesOptions>().BindConfiguration("Security");
        // Urls bind from AppOptions:Urls:Test, the same keys that the folder paths above were
        // written under.
        services.AddOptions<UrlOptions>().BindConfiguration("AppOptions:Urls:Test");
        services.AddOptions<RaOptions>().BindConfiguration(RA_SECTION);
        services.AddOptions<ValidatorsOptions>().BindConfiguration("Validators");
        // 006 AddServices and AddCertificationAuthorityServices
        services
            .AddSingleton<IRequestService, TestRequestService>()
            .AddSingleton<IDatabaseService, DatabaseService>()
            .AddSingleton<IAuthService, AuthService>()
            .AddSingleton(TimeProvider.System)
            .AddSingleton<ICertificateProvider, CertificateProvider>()
            .AddSingleton<ICertificateService, global::ZALBERIO.Models.Security.CertificateService>()
            .AddSingleton(NoCardReaders.Create())
            .AddSingleton<DorteLorForRaService, ZALBERIO.Models.CaForRa>()
            .AddSingleton<DatabaseCacheService>()
            .AddSingleton(x => x.GetRequiredService<DatabaseCacheService>() as RAConnection.Abstraction.Cache.IPkcs7Cache)
            .AddTransient<DorteLorService, CaService>()
            .AddSingleton<IBicaConnector, BicaConnector>()
            .AddSingleton<IIdpConnector, IdPConnector>()
            .AddTransient<IQicaConnector, QicaConnector>()
            .AddTransient<ISicaConnector, SicaConnector>()
            .AddSingleton<IStorageConnector, StorageConnector>()
            .AddSingleton(x => x.GetRequiredService<DatabaseCacheService>() as RAConnection.Abstraction.Cache.IGetReqIdCache)
            .AddSingleton(x => x.GetRequiredService<DatabaseCacheService>() as RAConnection.Abstraction.Cache.IGetCertCache)
            .AddSingleton(x => x.GetRequiredService<DatabaseCacheService>() as RAConnection.Abstraction.Cache.IGetProvCertCache)
            .AddSingleton<SecurityManager>()
            .AddSingleton<CallbackAuthenticationStateProvider>()
            .AddSingleton<IAuthenticationStateProvider, CallbackAuthenticationStateProvider>(x => x.GetRequiredService<CallbackAuthenticationStateProvider>())
            .AddMemoryCache()
            .AddTransient<ICertificateRequestValidatorProvider, ReflectionCertificateRequestValidatorProvider>()
            .AddTransient<ICertificateRequestValidationService, CertificateRequestValidationService>()
            .AddProtocolService()
            .AddTransient<IRaSettingsService, RaSettingsService>()
            .AddSingleton<IInMemoryConfigurationProvider>(_ => InMemoryAuthenticatedConfigurationProvider.GetInstance(RA_SECTION));
        // The caller's registrations run last. With the Microsoft container, a later registration
        // of the same service type wins for GetRequiredService, so a test can replace any default
        // here, such as the card provider.
        configure?.Invoke(services);

        // The database settings provider can only be initialized after the build, because its
        // arguments are resolved from this provider. Single throws unless exactly one such
        // provider was added to the configuration.
        Services = services.BuildServiceProvider();

        // 006 InitializeUserSettingsConfiguration
        ((IConfigurationRoot)configuration).Providers.OfType<AuthenticatedRaSettingsDbConfigurationProvider>().Single()
            .Initialize(Services.GetRequiredService<IAuthenticationStateProvider>(),
                Services.GetRequiredService<IRaSettingsRepository>(),
                Services.GetRequiredService<IConfigurationChangedNotifier<RaOptions>>());
    }

    public string Root { get; }

    public string PluginDirectory => Path.Combine(Root, "plugins");

    public ServiceProvider Services { get; }

    /// <summary>
    /// Resolves from the built provider and throws if the type has no registration.
    /// </summary>
    public T Get<T>() where T : notnull => Services.GetRequiredService<T>();

    /// <summary>Migrates the database and logs in the operator with a software certificate, as the login screen does.</summary>
    public async Task LoginAsync(X509Certificate2 operatorCertificate, int raCode)
    {
        // Migration runs first, so the login below works against the database created for this
        // host's environment.
        await Get<IDatabaseService>().TryMigrateDatabaseAsync();
        var auth = Get<IAuthService>();
        // Login information is looked up from the certificate wrapped as a certificate pair, then
        // passed with the RA code to log in.
        var info = await auth.GetLoginInformationAsync(new CertificatePair(new TalnevoCertificate(operatorCertificate)));
        await auth.LoginAsync(info, new CodeRA(raCode));
    }

    public void Dispose()
    {
        // Disposing the provider first disposes the singletons it created, and only then are their
        // folders deleted.
        Services.Dispose();
        Directory.Delete(Root, true);
        // This path is built from the same environment name. The folder is deleted only if it
        // exists, since a test may never have touched the database.
        string db = Path.Join(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Northwind", "ZALBERIO", _environment);
        if (Directory.Exists(db))
            Directory.Delete(db, true);
    }
}

/// <summary>006's RequestService adds only the routes of the wizard's screens.</summary>
internal sealed class TestRequestService(ILogger<RequestService> log, ZALBERIO.Infrastructure.Repositories.Request.IRequestRepository reqRepository,
    IOptionsMonitor<RequestServiceOptions> options, IRequestParsingService requestParsingService, ZALBERIO.Core.Services.Request.Parsers.IPKCS10Parser pkcs10Parser,
    DorteLorForRaService caForRaService, IOptionsMonitor<Features> features, ICertificateRequestValidationService requestValidationService, TimeProvider timeProvider)
    : RequestService(log, reqRepository, options, requestParsingService, pkcs10Parser, caForRaService, features, requestValidationService, timeProvider)
{
    /// <summary>
    /// Each route method returns an empty string; all other request logic is inherited unchanged.
    /// </summary>
    public override string GetNextRoute(ZALBERIO.Abstractions.Models.Request.RequestModel request) => "";
    public override string GetPreviousRoute(ZALBERIO.Abstractions.Models.Request.RequestModel request) => "";
    public override string GetStepRoute(ZALBERIO.Abstractions.Models.Request.RequestModel request, ZALBERIO.Abstractions.Models.Request.RequestStep desiredStep) => "";
}

/// <summary>No card reader: the tests log in with a software certificate, so no card call is expected.</summary>
public class NoCardReaders : DispatchProxy
{
    /// <summary>
    /// DispatchProxy generates an ISmartCardProvider whose every member, property accessors
    /// included, is routed to Invoke below.
    /// </summary>
    public static ISmartCardProvider Create() => Create<ISmartCardProvider, NoCardReaders>();

    /// <summary>
    /// Any call fails with the member's name in the message, so an unexpected card access surfaces
    /// as a NotSupportedException instead of quietly returning a default.
    /// </summary>
    protected override object? Invoke(MethodInfo? targetMethod, object?[]? args)
        => throw new NotSupportedException("No card reader in the tests: " + targetMethod?.Name);
}

/// <summary>
/// Returns each key unchanged, with or without arguments, so tests assert on resource keys instead
/// of translated text.
/// </summary>
internal sealed class TestLocalizer : IStringLocalizer
{
    public CultureInfo CurrentCulture { get; set; } = CultureInfo.GetCultureInfo("en");

    public event EventHandler? CultureChanged;

    public string this[string key] => key;

    public string this[string key, params object[] args] => key;
}
