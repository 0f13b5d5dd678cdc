using System.Globalization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using NLog;
using NLog.Extensions.Logging;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.Database;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Core;
using ZALBERIO.Extensions;
using ZALBERIO.Infrastructure;
using ZALBERIO.Models.Factories;
using ZALBERIO.Resx;
using ZALBERIO.ViewModels.Tests;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALBERIO.Settings.Tests;

/// <summary>
/// The program's host as App builds it (appsettings.json beside the program, the database-backed
/// settings sources, NLog, 006 DiExtensions), on a data folder of its own: the CA servers, the log
/// and the database (environment name) are the folder's. Only the UI is replaced: the dialog
/// manager and the navigators are recording fakes. A second host on the same folder is a restart.
/// </summary>
internal sealed class ProgramHost : IDisposable
{
    public const int RA_CODE = 84083; // an RA of the seeded operator "*" (stubs/RAConnection/data/operators.json)

    public ProgramHost(string root, Dictionary<string, string?>? settings = null, Action<IServiceCollection>? configure = null)
    {
        Root = root;
        string ca = Path.Combine(root, "ca");
        Directory.CreateDirectory(Path.Combine(root, "plugins"));
        var values = new Dictionary<string, string?>
        {
            ["AppOptions:Urls:Test:Sica"] = Path.Combine(ca, "sica"),
            ["AppOptions:Urls:Test:Qica"] = Path.Combine(ca, "qica"),
            ["AppOptions:Urls:Test:Bica"] = Path.Combine(ca, "bica"),
            ["AppOptions:Urls:Test:Storage"] = Path.Combine(ca, "storage"),
            ["AppOptions:Urls:Test:IdP"] = Path.Combine(ca, "idp"),
            ["AppOptions:Urls:Test:Otp4ev"] = Path.Combine(ca, "sica"),
            ["Security:AllowSoftwareCertificateProvider"] = "true",
            ["Plugins:PluginDirectory"] = Path.Combine(root, "plugins"),
            ["NLog:targets:logfile:fileName"] = LogFile,
        };
        foreach (var (key, value) in settings ?? [])
            values[key] = value;

        Host = new HostBuilder()
            .ConfigureAppConfiguration(x => x.AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json")).AddInMemoryCollection(values)
                .AddDynamicConfiguration().AddUserSettings().AddGlobalSettings())
            .ConfigureLogging((context, logBuilder) =>
            {
                LogManager.Configuration = new NLogLoggingConfiguration(context.Configuration.GetSection("NLog"));
                logBuilder.ClearProviders().AddNLog(new NLogProviderOptions { RemoveLoggerFactoryFilter = false });
            })
            .ConfigureServices((builder, services) =>
            {
                services.AddHttpClient().AddNavigation().AddCustomizedDialogs()
                    .AddStringLocalizer(typeof(Strings).FullName!, typeof(Strings).Assembly).AddStringLocalizerFactory<StringLocalizerFactory>()
                    .AddScreens().AddViews().AddUiStateContainers().AddConfigurations(AppEnvironment.Test)
                    .AddInfrastructure(Environment).AddPlugins("Plugins").AddServices().AddRequestParsing().AddICAPKI2().AddCoreServices();
                services.AddSingleton(Dialogs.Object).AddSingleton(Navigator.Object).AddSingleton(Screens.Object);
                configure?.Invoke(services);
            })
            .Build();
        // As App: the database is migrated before the settings sources read it.
        Get<IDatabaseService>().TryMigrateDatabaseAsync().GetAwaiter().GetResult();
        Host.InitializeUserSettingsConfiguration().InitializeGlobalSettingsConfiguration().UseExceptionLocalizer();
    }

    public string Root { get; }

    public string LogFile => Path.Combine(Root, "logs", "ZALBERIO.log");

    private string Environment => "SettingsTests-" + Path.GetFileName(Root);

    public IHost Host { get; }

    public Fake<ITalnevoDialogManager> Dialogs { get; } = Fake<ITalnevoDialogManager>.Create();

    public Fake<IViewNavigator> Navigator { get; } = Fake<IViewNavigator>.Create();

    public Fake<IScreenNavigator> Screens { get; } = Fake<IScreenNavigator>.Create();

    public T Get<T>() where T : notnull => Host.Services.GetRequiredService<T>();

    public static string NewRoot() => Directory.CreateTempSubdirectory("zalberio-settings-").FullName;

    /// <summary>Logs the operator in with a software certificate, as the login screen does.</summary>
    public async Task LoginAsync(X509Certificate2 operatorCertificate)
    {
        var auth = Get<IAuthService>();
        var info = await auth.GetLoginInformationAsync(new CertificatePair(new TalnevoCertificate(operatorCertificate)));
        await auth.LoginAsync(info, new CodeRA(RA_CODE));
    }

    public static X509Certificate2 OperatorCertificate()
    {
        using var key = RSA.Create(2048);
        var request = new CertificateRequest("CN=RA Operator", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        // As an issued certificate, it names its issuer's key (the storage of agreements sends it).
        request.CertificateExtensions.Add(X509AuthorityKeyIdentifierExtension.CreateFromSubjectKeyIdentifier(new X509SubjectKeyIdentifierExtension(request.PublicKey, false)));
        return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
    }

    /// <summary>An unsent request of the applicant Anna Lee, paid by a payer, with the revocation password.</summary>
    public static RequestModel NewRequest(string pkcs10, string revocationPassword) => new()
    {
        MasterRequest = new CertificateRequestModel(pkcs10, CertificateBillingType.S_PE)
            { KeyInfo = PrivateKeyInfo.Rsa(2048, "1.2.840.113549.1.1.11"), RequestInfo = new UnsentCaRequest(), Validity = 365 },
        CommonName = "Anna Lee", Payment = PaymentType.PayParent, DocumentantionLanguage = CultureInfo.GetCultureInfo("cs"),
        AdditionalCertificateInfo = new AdditionalCertificateInfo { CertSendType = CertSend.Dont, RevocationPassword = revocationPassword },
        ApplicantInfo = new Applicant
        {
            FirstName = "Anna", LastName = "Lee", Email = "anna.lee@example.com", BirthNumber = "8551011234", Sex = Gender.F,
            Address = new Address { Street = "Main", HouseNumber = "1", City = "Praha", PostalCode = "11000", Country = "CZ" },
            PrimaryIdentificationDocument = new PersonalIdentificationDocument { Type = PersonalIdentificationDocumentType.IDCard, Value = "123456789", IssuingCountry = "CZ" }
        }
    };

    public void Dispose()
    {
        Host.Dispose();
        LogManager.Shutdown();
    }

    /// <summary>Removes the data folder and the database of every host on it.</summary>
    public static void Delete(string root)
    {
        SqliteConnection.ClearAllPools();
        Directory.Delete(root, true);
        string db = Path.Join(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Northwind", "ZALBERIO",
            "SettingsTests-" + Path.GetFileName(root));
        if (Directory.Exists(db))
            Directory.Delete(db, true);
    }
}
