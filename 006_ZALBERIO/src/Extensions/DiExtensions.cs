/*
 * Wires the application's dependency injection container and its configuration. Extension methods
 * on IServiceCollection register screens, views with their view models, services, CA connectors,
 * the ICAPKI2 library wrapper and option classes bound to configuration sections. Extension
 * methods on IConfigurationBuilder add the RA, global and debug setting sources. The IHost methods
 * run once the host is built: they pass resolved services to the database-backed configuration
 * providers and to the SR localizer. The builder sources must be added before the build, because
 * the Initialize methods look for their providers in the built IConfigurationRoot and silently do
 * nothing when none is found.
 */
using Avalonia;
using ELRIVO.ICAPKI2;
using ELRIVO.ICAPKI2.Enums;
using ELRIVO.IO;
using ELRIVO.Logging.MicrosoftExtensionsLogging;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.GlobalSettings;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Models.SmartCards;
using ZALBERIO.Abstractions.Services.Attachments;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Database;
using ZALBERIO.Abstractions.Services.DocumentSigning;
using ZALBERIO.Abstractions.Services.GlobalSettings;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.Services.SmartCards;
using ZALBERIO.Abstractions.Services.ThirdParty;
using ZALBERIO.Abstractions.Services.UserSettings;
using ZALBERIO.Abstractions.Services.Utils;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Core;
using ZALBERIO.Core.Configuration;
using ZALBERIO.Core.Services;
using ZALBERIO.Core.Services.Attachments;
using ZALBERIO.Core.Services.CA;
using ZALBERIO.Core.Services.Database;
using ZALBERIO.Core.Services.GlobalSettings;
using ZALBERIO.Core.Services.Request;
using ZALBERIO.Core.Services.Security;
using ZALBERIO.Core.Services.SmartCards;
using ZALBERIO.Core.Services.UserSettings;
using ZALBERIO.Extensions;
using ZALBERIO.Infrastructure.Repositories.GlobalSettings;
using ZALBERIO.Infrastructure.Repositories.UserSettings;
using ZALBERIO.Models;
using ZALBERIO.Models.Configuration;
using ZALBERIO.Models.DocumentSigning;
using ZALBERIO.Models.Factories;
using ZALBERIO.Models.Helpdesk;
using ZALBERIO.Models.Managers;
using ZALBERIO.Models.Scanning;
using ZALBERIO.Models.Security;
using ZALBERIO.Models.SmartCards;
using ZALBERIO.Models.ThirdParty;
using ZALBERIO.Models.Utils;
using ZALBERIO.ViewModels;
using ZALBERIO.ViewModels.ClientCertificate;
using ZALBERIO.ViewModels.ClientCertificate.Revocation;
using ZALBERIO.ViewModels.Dialogs.LoadApplicantFromCa;
using ZALBERIO.ViewModels.Request;
using ZALBERIO.ViewModels.Request.ApplicantData;
using ZALBERIO.ViewModels.Request.Completion;
using ZALBERIO.ViewModels.Request.CaProcessing;
using ZALBERIO.ViewModels.Request.Create;
using ZALBERIO.ViewModels.Request.PayParent;
using ZALBERIO.ViewModels.Request.Payment;
using ZALBERIO.ViewModels.Request.Recapitulation;
using ZALBERIO.ViewModels.Request.Renewal.RequestRenewalInfo;
using ZALBERIO.ViewModels.Request.Save;
using ZALBERIO.ViewModels.Request.Step_1_LoadRequest;
using ZALBERIO.ViewModels.Request.Validation;
using ZALBERIO.ViewModels.Settings;
using ZALBERIO.ViewModels.Settings.CertificateManagement;
using ZALBERIO.ViewModels.Settings.Print;
using ZALBERIO.ViewModels.Settings.ServerConnectionTest;
using ZALBERIO.ViewModels.Settings.Statistics;
using ZALBERIO.ViewModels.Settings.UsedCertificates;
using ZALBERIO.ViewModels.Startup;
using ZALBERIO.ViewModels.Tools;
using ZALBERIO.ViewModels.Utils;
using ZALBERIO.Views;
using ZALBERIO.Views.ClientCertificate;
using ZALBERIO.Views.ClientCertificate.Revocation;
using ZALBERIO.Views.Dialogs.LoadApplicantFromCa;
using ZALBERIO.Views.Login;
using ZALBERIO.Views.Request;
using ZALBERIO.Views.Request.ApplicantData;
using ZALBERIO.Views.Request.CaProcessing;
using ZALBERIO.Views.Request.Completion;
using ZALBERIO.Views.Request.Create;
using ZALBERIO.Views.Request.PayParent;
using ZALBERIO.Views.Request.Payment;
using ZALBERIO.Views.Request.Recapitulation;
using ZALBERIO.Views.Request.Renewal.RequestRenewalInfo;
using ZALBERIO.Views.Request.Save;
using ZALBERIO.Views.Request.Validation;
using ZALBERIO.Views.Settings;
using ZALBERIO.Views.Settings.CertificateManagement;
using ZALBERIO.Views.Settings.Print;
using ZALBERIO.Views.Settings.ServerConnectionTest;
using ZALBERIO.Views.Settings.Statistics;
using ZALBERIO.Views.Settings.UsedCertificates;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.IO;
using System.Linq;
using LibPath = System.IO.Path;

namespace ZALBERIO.Extensions;

/// <summary>
/// Every public method returns the collection, builder or host it was given, so calls can be
/// chained in one startup expression.
/// </summary>
public static class DiExtensions
{
    /// <summary>
    /// The same section key is used by the in-memory and database RA sources, by the RaOptions
    /// binding, and by both InMemoryAuthenticatedConfigurationProvider.GetInstance calls. Changing
    /// it here moves all of them together.
    /// </summary>
    private const string RA_SECTION = "Ra";
    /// <summary>
    /// Shared by AddGlobalSettings and the GlobalOptions binding, so the database values land where
    /// GlobalOptions reads them.
    /// </summary>
    private const string GLOBAL_SECTION = "Global";

    /// <summary>
    /// Each AddView pair registers a screen together with its view model. The lifetime comes from
    /// AddView and is not chosen here.
    /// </summary>
    public static IServiceCollection AddScreens(this IServiceCollection services)
    {
        return services
            .AddView<RequestScreen, RequestScreenViewModel>()
            .AddView<SettingsScreen, SettingsScreenViewModel>()
            .AddView<LoginScreen, LoginViewModel>()
            .AddView<ClientCertificateScreen, ClientCertificateScreenViewModel>();
    }

    /// <summary>
    /// Most entries go through AddView. RequestProcessTreeViewModel is a singleton, so every view
    /// that resolves it shares one tree state. ToolsWindow, LogStreamViewModel and
    /// CertificateEmailVerificationViewModel are transient and are created anew on each resolve.
    /// </summary>
    public static IServiceCollection AddViews(this IServiceCollection services)
    {
        return services
            .AddMainWindow<MainWindow, MainWindowViewModel>()
            .AddView<CreateRequestView, CreateRequestViewModel>()
            .AddView<CertificateManagementView, CertificateManagementViewModel>()
            .AddView<StatisticsView, StatisticsViewModel>()
            .AddView<ServerConnectionTestView, ServerConnectionTestViewModel>()
            .AddView<SettingsPrintView, SettingsPrintViewModel>()
            .AddView<UsedCertificatesView, UsedCertificatesViewModel>()
            .AddView<SelectRequestTypeView, SelectRequestTypeViewModel>()
            .AddView<SelectPayParentView, SelectPayParentViewModel>()
            .AddView<FillApplicantDataView, ApplicantDataViewModel>()
            .AddView<CertificateRequestValidationView, CertificateRequestValidationViewModel>()
            .AddView<PaymentView, PaymentViewModel>()
            .AddView<RecapitulationView, RecapitulationViewModel>()
            .AddView<SignSendRequestView, SignSendRequestViewModel>()
            .AddView<PrintProtocolView, PrintProtocolViewModel>()
            .AddView<CaProcessingView, CaProcessingViewModel>()
            .AddView<SaveIssuedCertificateView, SaveIssuedCertificateViewModel>()
            .AddView<CompletionView, CompletionViewModel>()
            .AddView<CertificateRevocationView, CertificateRevocationViewModel>()
            .AddView<CertificateRevocationInfoView, CertificateRevocationInfoViewModel>()
            .AddSingleton<RequestProcessTreeViewModel>()
            .AddTransient<ToolsWindow>()
            .AddTransient<LogStreamViewModel>()
            .AddTransient<CertificateEmailVerificationViewModel>()
            .AddView<RequestRenewalInfoView, RequestRenewaInfoViewModel>();
    }

    /// <summary>
    /// As a singleton, TitleBarState is one shared object. A change made through one resolver is
    /// seen by every other holder.
    /// </summary>
    public static IServiceCollection AddUiStateContainers(this IServiceCollection services)
    {
        return services
            .AddSingleton<TitleBarState>();
    }

    /// <summary>
    /// Registers application services with mixed lifetimes. Singletons are built once per container
    /// and transients on each resolve, so a transient that depends on a singleton still shares that
    /// singleton's state.
    /// </summary>
    public static IServiceCollection AddServices(this IServiceCollection services)
    {
        // TimeProvider.System is registered as an existing instance, not built by the container.
        // CallbackAuthenticationStateProvider is registered as a concrete singleton, and
        // IAuthenticationStateProvider forwards to it, so both names resolve to one object.
        // IInMemoryConfigurationProvider comes from
        // InMemoryAuthenticatedConfigurationProvider.GetInstance(RA_SECTION), the same call
        // InitializeUserSettingsConfiguration makes. The container only hands that object out and
        // never constructs it. BackgroundRequestProcessor is a hosted service, so the host starts
        // and stops it.
        return services
            .AddSingleton<IRequestService, Models.RequestService>()
            .AddSingleton<IDatabaseService, DatabaseService>()
            .AddSingleton<IAuthService, AuthService>()
            .AddSingleton(TimeProvider.System)
            .AddSingleton<ICertificateProvider, CertificateProvider>()
            .AddSingleton<ICertificateService, Models.Security.CertificateService>()
            .AddSingleton<ISmartCardProvider, SmartCardProvider>()
            .AddSingleton<ISmartCardCache, InMemorySmartCardCache>()
            .AddSingleton<ISmartCardReaderProvider, SmartCardReaderProvider>()
            .AddSingleton<ISCardCryptoFactory, SCardCryptoFactory>()
            .AddSingleton<DorteLorForRaService, CaForRa>()
            .AddCertificationAuthorityServices()
            .AddSingleton<SecurityManager>()
            .AddSingleton<CallbackAuthenticationStateProvider>()
            .AddSingleton<IAuthenticationStateProvider, CallbackAuthenticationStateProvider>(x =>
                x.GetRequiredService<CallbackAuthenticationStateProvider>())
            .AddMemoryCache()
            .AddTransient<ExceptionHandler>()
            .AddTransient<ICertificateRequestValidatorProvider, ReflectionCertificateRequestValidatorProvider>()
            .AddTransient<ICertificateRequestValidationService, CertificateRequestValidationService>()
            .AddSingleton<IFileProvider, FileProvider>()
            .AddTransient<IOperatorEnteredValuesValidator, OperatorEnteredValuesValidator>()
            .AddSingleton<IWebLinkHelper, WebLinkHelper>()
            .AddHostedService<BackgroundRequestProcessor>()
            .AddProtocolService()
            .AddSingleton<IAttachmentService, AttachmentService>()
            .AddSingleton<Abstractions.Services.DocumentSigning.IDocumentSigner, DocumentSigner>()
            .AddTransient<IApplicationLauncher, ApplicationLauncher>()
            .AddTransient<IRaSettingsService, RaSettingsService>()
            .AddSingleton<IInMemoryConfigurationProvider>(x => InMemoryAuthenticatedConfigurationProvider.GetInstance(RA_SECTION))
            .AddTransient<LogFileNameResolver, NLogFileNameResolver>()
            .AddTransient<IHelpdeskArchiveFactory, HelpdeskArchiveFactory>()
            .AddTransient<IPrintingService, PrintingService>()
            .AddTransient<IScanningService, ScanningService>()
            .AddTransient<IGlobalSettingsService, GlobalSettingsService>()
            .AddTransient<ICertificateRequestCreationFacade,
                CertificateRequestCreationFacade>()
            .AddTransient<ISmartCardRequestingService, SmartCardRequestor>()
            .AddTransient<ISystemUtilsService, SystemUtilsService>();
    }

    /// <summary>
    /// All four cache interfaces resolve to the one DatabaseCacheService singleton. The Bica and
    /// IdP connectors are exposed under both the app interface and the RAConnection interface. The
    /// transient forwarding registrations still return the shared singleton. The Qica and Sica
    /// connectors are transient, so every resolve makes a new instance. Code asking for
    /// DorteLorConnector must use exactly the keys "qicaConnector" or "sicaConnector".
    /// </summary>
    private static IServiceCollection AddCertificationAuthorityServices(this IServiceCollection services)
    {
        // The keyed factories ignore their key argument and resolve the plain IQicaConnector or
        // ISicaConnector registration. A keyed resolve therefore behaves like a plain one.
        // CaService is registered as transient here, while the similarly wired CaForRa in
        // AddServices is a singleton.
        return services
            .AddSingleton<DatabaseCacheService>()
            .AddSingleton(x => x.GetRequiredService<DatabaseCacheService>() as RAConnection.Abstraction.Cache.IPkcs7Cache)
            .AddTransient<DorteLorService, CaService>()
            .AddSingleton<IBicaConnector, BicaConnector>()
            .AddTransient(x => x.GetRequiredService<IBicaConnector>() as RAConnection.Abstraction.IBicaConnector)
            .AddSingleton<IIdpConnector, IdPConnector>()
            .AddTransient(x => x.GetRequiredService<IIdpConnector>() as RAConnection.Abstraction.IIdPConnector)
            .AddTransient<IQicaConnector, QicaConnector>()
            .AddKeyedTransient<RAConnection.Abstraction.DorteLorConnector>("qicaConnector", (x, _) => x.GetRequiredService<IQicaConnector>())
            .AddTransient<ISicaConnector, SicaConnector>()
            .AddKeyedTransient<RAConnection.Abstraction.DorteLorConnector>("sicaConnector", (x, _) => x.GetRequiredService<ISicaConnector>())
            .AddSingleton<IStorageConnector, StorageConnector>()
            .AddTransient(x => x.GetRequiredService<IStorageConnector>() as RAConnection.Abstraction.IStorageConnector)
            .AddSingleton(x => x.GetRequiredService<DatabaseCacheService>() as RAConnection.Abstraction.Cache.IGetReqIdCache)
            .AddSingleton(x => x.GetRequiredService<DatabaseCacheService>() as RAConnection.Abstraction.Cache.IGetCertCache)
            .AddSingleton(x => x.GetRequiredService<DatabaseCacheService>() as RAConnection.Abstraction.Cache.IGetProvCertCache);
    }


    /// <summary>
    /// TryAddSingleton adds the factory only when no UnmanagedLoggerFactory registration exists
    /// yet. Repeated calls, or an earlier registration made elsewhere, still leave exactly one.
    /// </summary>
    private static IServiceCollection AddUnmanagedLoggerFactory(this IServiceCollection services)
    {
        services.TryAddSingleton<UnmanagedLoggerFactory>();
        return services;
    }

    /// <summary>
    /// ICAPKI2.Initialize runs inside the factory on first resolve, not at registration time, and
    /// then only once per container because the result is a singleton. It receives a managed
    /// ILogger and the Handle of an unmanaged logger named after App's full type name. It uses
    /// default GuiOptions and InitOptions.None.
    /// </summary>
    public static IServiceCollection AddICAPKI2(this IServiceCollection services)
    {
        return services
            .AddUnmanagedLoggerFactory()
            .AddSingleton<ICAPKI2>(x => ICAPKI2.Initialize(
                x.GetRequiredService<ILogger<ICAPKI2>>(),
                x.GetRequiredService<UnmanagedLoggerFactory>().CreateLogger(typeof(App).FullName).Handle,
                default(GuiOptions),
                InitOptions.None
            ))
            .AddSingleton<ELRIVO.ZALLELIA.ZalleliaExecutor>();
    }

    /// <summary>
    /// Binds each options class to a configuration path. Values are read from whatever sources the
    /// configuration builder was given, including the RA, global and debug sources added below.
    /// Where BindNonPublicProperties is set, the binder may also fill properties whose setters are
    /// not public.
    /// </summary>
    public static IServiceCollection AddConfigurations(this IServiceCollection services, AppEnvironment env)
    {
        // Both notifiers are singletons, so the instance passed to the database providers in the
        // Initialize methods is the same one other services resolve to listen for changes.
        services.AddSingleton<IConfigurationChangedNotifier<RaOptions>, RaSettingsChangedNotifier>();
        services.AddSingleton<IConfigurationChangedNotifier<GlobalOptions>, GlobalSettingsChangedNotifier>();

        // nameof gives the section name "AppOptions". UrlOptions and DocumentSignerOptions bind
        // subsections of this same section.
        services
            .AddOptions<AppOptions>()
            .BindConfiguration(nameof(AppOptions));

        services
            .AddOptions<CommonCacheOptions>()
            .BindConfiguration("Caching");

        services
            .AddOptions<SecurityAndCertificatesOptions>()
            .BindConfiguration("Security");

        // "Security:Caching" lies inside the "Security" section bound just above, so its keys are
        // visible to both option types.
        services
            .AddOptions<InMemorySmartCardCacheOptions>()
            .BindConfiguration("Security:Caching");

        // The environment is interpolated through its string form. For example, an env that prints
        // as "Test" binds UrlOptions to "AppOptions:Urls:Test".
        services
            .AddOptions<UrlOptions>()
            .BindConfiguration($"AppOptions:Urls:{env}");

        // RaOptions reads the merged RA_SECTION, which both the in-memory source and the
        // user-settings database source can supply. For a key present in both, the source added
        // later to the builder wins.
        services
            .AddOptions<RaOptions>()
            .BindConfiguration(RA_SECTION);

        services
            .AddOptions<GlobalOptions>()
            .BindConfiguration(GLOBAL_SECTION);

        services
            .AddOptions<ValidatorsOptions>()
            .BindConfiguration("Validators");

        services
            .AddOptions<ItemHighlightingOptions>()
            .BindConfiguration("ItemHighlighting");

        // Like UrlOptions, the TSA settings are picked per environment through the interpolated
        // env value.
        services
            .AddOptions<DocumentSignerOptions>()
            .BindConfiguration($"AppOptions:TsaSettings:{env}");

        // BindNonPublicProperties lets options classes such as Features keep non-public setters
        // while still being filled from configuration.
        services
            .AddOptions<Features>()
            .BindConfiguration("Features", x => x.BindNonPublicProperties = true);

        services
            .AddOptions<ExternalApplicationsOptions>()
            .BindConfiguration("ExternalApplications", x => x.BindNonPublicProperties = true);

        services
            .AddOptions<SettingsScreenOptions>()
            .BindConfiguration("ApplicationSettingsScreen", x => x.BindNonPublicProperties = true);

        services
            .AddOptions<UserInputMaxLengthLimitOptions>()
            .BindConfiguration("UserInputMaxLengthLimit");

        services
            .AddOptions<DebugOptions>()
            .BindConfiguration("Debug", x => x.BindNonPublicProperties = true);

        services
            .AddOptions<HelpdeskOptions>()
            .BindConfiguration("Helpdesk", x => x.BindNonPublicProperties = true);

        services
            .AddOptions<NewCertOptions>()
            .BindConfiguration("NewCert", x => x.BindNonPublicProperties = true);

        // Returns the same collection after the notifiers and all bindings have been added.
        return services;
    }

    /// <summary>
    /// Adds an in-memory source keyed by RA_SECTION, whose provider is later given the
    /// authentication state in InitializeUserSettingsConfiguration.
    /// </summary>
    public static IConfigurationBuilder AddDynamicConfiguration(this IConfigurationBuilder builder)
    {
        return builder
            .Add(new InMemoryAuthenticatedConfigurationSource(RA_SECTION));
    }

    /// <summary>
    /// The provider made from this source gets its repository, authentication state and RaOptions
    /// notifier only later, through InitializeUserSettingsConfiguration, because those come from
    /// the built container.
    /// </summary>
    public static IConfigurationBuilder AddUserSettings(this IConfigurationBuilder builder)
    {
        return builder.Add(new AuthenticatedRaSettingsDbConfigurationSource(RA_SECTION));
    }

    /// <summary>
    /// As with user settings, this source's provider is handed its repository and notifier only
    /// after the host is built, in InitializeGlobalSettingsConfiguration.
    /// </summary>
    public static IConfigurationBuilder AddGlobalSettings(this IConfigurationBuilder builder)
    {
        return builder.Add(new GlobalSettingsDbConfigurationSource(GLOBAL_SECTION));
    }

    /// <summary>
    /// Reads debug.json from the application's local app data directory under the "Debug" section,
    /// which is the section DebugOptions binds to.
    /// </summary>
    public static IConfigurationBuilder AddDebugSettings(this IConfigurationBuilder builder)
    {
        var debugSettingsDir = DortelorDirectory.GetApplicationLocalAppDataDirectory("ZALBERIO", true);
        return builder.Add(
            new DebugSettingsConfigurationSource(
                new FileInfo(LibPath.Combine(debugSettingsDir, "debug.json")),
                "Debug"
            )
        );
    }

    /// <summary>
    /// Must run after the host is built and after AddUserSettings and AddDynamicConfiguration were
    /// applied to the configuration builder. It wires runtime services into providers created
    /// before the container existed.
    /// </summary>
    public static IHost InitializeUserSettingsConfiguration(this IHost host)
    {
        // The cast throws if the registered IConfiguration is not an IConfigurationRoot. Only a
        // root exposes the Providers list searched next.
        var configurationRoot = (IConfigurationRoot)host.Services.GetRequiredService<IConfiguration>();
        var authStateProvider = host.Services.GetRequiredService<IAuthenticationStateProvider>();
        var repository = host.Services.GetRequiredService<IRaSettingsRepository>();
        var raOptionsNotifier = host.Services.GetRequiredService<IConfigurationChangedNotifier<RaOptions>>();

        (configurationRoot.Providers.FirstOrDefault(x => x is AuthenticatedRaSettingsDbConfigurationProvider) as
                AuthenticatedRaSettingsDbConfigurationProvider)?
            .Initialize(authStateProvider, repository, raOptionsNotifier);
        // Uses the same RA_SECTION key as the IInMemoryConfigurationProvider registration in
        // AddServices, so the provider registered there is given the authentication state here.
        InMemoryAuthenticatedConfigurationProvider.GetInstance(RA_SECTION).Initialize(authStateProvider);

        return host;
    }

    /// <summary>
    /// Must run after the host is built. If AddGlobalSettings was never applied, no matching
    /// provider is found and the null-conditional call skips initialization without error.
    /// </summary>
    public static IHost InitializeGlobalSettingsConfiguration(this IHost host)
    {
        // Same cast as in InitializeUserSettingsConfiguration, and it throws in the same way when
        // the configuration is not a root.
        var configurationRoot = (IConfigurationRoot)host.Services.GetRequiredService<IConfiguration>();
        var repository = host.Services.GetRequiredService<IGlobalSettingsRepository>();
        var globalOptionsNotifier = host.Services.GetRequiredService<IConfigurationChangedNotifier<GlobalOptions>>();

        (configurationRoot.Providers.FirstOrDefault(x => x is GlobalSettingsDbConfigurationProvider) as
                GlobalSettingsDbConfigurationProvider)?
            .Initialize(repository, globalOptionsNotifier);

        return host;
    }

    /// <summary>
    /// Both navigators are singletons, so every view model shares one navigation state.
    /// </summary>
    public static IServiceCollection AddNavigation(this IServiceCollection services)
    {
        return services
            .AddSingleton<IViewNavigator, ViewNavigator>()
            .AddSingleton<IScreenNavigator, ScreenNavigator>();
    }

    /// <summary>
    /// Pridedamos dialogai, kurie perdengiami iš ELRIVO projekto.
    /// </summary>
    public static IServiceCollection AddCustomizedDialogs(this IServiceCollection services)
    {
        // IDialogManager forwards to the ITalnevoDialogManager singleton, so both names give the
        // same object. It is registered after AddDialogs, and when one service is resolved the
        // last registration wins. This overrides any IDialogManager that AddDialogs adds.
        return services
            .AddDialogs()
            .AddSingleton<ITalnevoDialogManager, TalnevoDialogManager>()
            .AddSingleton<IDialogManager>(x => x.GetRequiredService<ITalnevoDialogManager>())
            .AddView<FillDataView, FillDataViewModel>()
            .AddView<SelectApplicantDataSetView, SelectApplicantDataSetViewModel>();
    }

    /// <summary>
    /// Inicijuoja SR klasę su lokalizatoriumi, gautu iš DI konteinerio.
    /// </summary>
    public static IHost UseExceptionLocalizer(this IHost host)
    {
        // The localizer is stored in a static property, outside the container's lifetime
        // management. A later call replaces it for the whole process.
        SR.StringLocalizer = host.Services.GetRequiredService<IStringLocalizer>();

        return host;
    }
}
