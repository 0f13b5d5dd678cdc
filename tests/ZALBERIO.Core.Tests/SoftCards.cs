using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using ELRIVO.ICAPKI2;
using ELRIVO.ICAPKI2.Enums;
using ELRIVO.ZALLELIA;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.SmartCards;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.Services.SmartCards;
using ZALBERIO.Core.Services.SmartCards;
using ZALBERIO.Models.Factories;
using ZALBERIO.Models.SmartCards;

namespace ZALBERIO.Core.Tests;

/// <summary>
/// Cards in the software card store (DalneVo.CardStore) and the program's card services over it (006 AddServices
/// and AddICAPKI2), for a <see cref="CoreHost"/>.
/// </summary>
internal static class SoftCards
{
    public const string OPERATOR_READER = "Operator Reader";

    /// <summary>The program's card services (over the card store folder DalneVo.CardStore.Root).</summary>
    public static void AddProgramCardServices(IServiceCollection s)
    {
        s.AddSingleton<ISmartCardProvider, SmartCardProvider>()
            .AddSingleton<ISmartCardCache, InMemorySmartCardCache>()
            .AddSingleton<ISmartCardReaderProvider, SmartCardReaderProvider>()
            .AddSingleton<ISCardCryptoFactory, SCardCryptoFactory>()
            .AddSingleton(x => ICAPKI2.Initialize(x.GetRequiredService<ILogger<ICAPKI2>>(), 0, default(GuiOptions), InitOptions.None))
            .AddSingleton<ZalleliaExecutor>();
        s.AddOptions<InMemorySmartCardCacheOptions>();
    }

    /// <summary>
    /// Puts a card in the reader with one container holding an RSA key and the card's certificate request for it
    /// (AtSignature.key, AtSignature.req); returns the container folder and the request.
    /// </summary>
    public static (string Container, string Pkcs10) InsertCard(string reader, string cardNumber, string subject, string containerName = "container-1")
    {
        string container = Directory.CreateDirectory(Path.Combine(DalneVo.CardStore.Root, reader, cardNumber, containerName)).FullName;
        using var key = RSA.Create(2048);
        string pkcs10 = new CertificateRequest(subject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSigningRequestPem();
        File.WriteAllText(Path.Combine(container, "AtSignature.key"), key.ExportPkcs8PrivateKeyPem());
        File.WriteAllText(Path.Combine(container, "AtSignature.req"), pkcs10);
        return (container, pkcs10);
    }

    /// <summary>Logs the host's operator in with a software certificate made here (RA 84083 of the seeded operator "*").</summary>
    public static async Task<CoreHost> LoggedInAsync(CoreHost host)
    {
        using var key = RSA.Create(2048);
        using var cert = new CertificateRequest("CN=RA Operator", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
            .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
        await host.LoginAsync(cert, 84083);
        return host;
    }

    /// <summary>Sends the request to the CA (stand-in) as the wizard does; the card number names the applicant's card.</summary>
    public static async Task<RequestModel> SendAsync(CoreHost host, string pkcs10, string? cardNumber = null)
    {
        var requests = host.Get<IRequestService>();
        var ca = host.Get<DorteLorService>();
        var request = await requests.CreateRequestAsync(CaServiceTests.NewRequest(pkcs10));
        request.DortelorCardNumber = cardNumber;
        await ca.ObtainRequestIdAsync(request);
        requests.SelectPayParent(request, (await ca.GetPayParentsAsync(request)).AvailablePayParents.First());
        await ca.SendRequestOnCaAsync(request);
        return request;
    }

    /// <summary>
    /// An operator's card: the qualified (QICA, master) and the commercial (SICA, slave) certificate for two keys on the card, sent as one
    /// request and so issued interconnected; both imported onto the card by the program's card provider.
    /// </summary>
    public static async Task<(X509Certificate2 Qc, X509Certificate2 Kc)> IssueTwinsOntoCardAsync(CoreHost issuer, CoreHost cardHost, string reader, string cardNumber, string subject)
    {
        var request = await SendTwinsAsync(issuer, reader, cardNumber, subject);
        var issued = new List<X509Certificate2>();
        foreach (var sent in new[] { request.MasterRequest, request.SlaveRequests[0] })
        {
            var cert = Assert.IsType<IssuedCaRequest>(sent.RequestInfo).IssuedCertificate;
            Assert.True(await cardHost.Get<ISmartCardProvider>().ImportCertificateAsync(new SmartCardInfo(cardNumber, reader), cert.RawData, null!));
            issued.Add(cert);
        }

        return (issued[0], issued[1]);
    }

    /// <summary>The twins' requests for two new keys on the card (in the containers from the given number on), sent as one request and checked.</summary>
    public static async Task<RequestModel> SendTwinsAsync(CoreHost issuer, string reader, string cardNumber, string subject, int container = 1, Action<RequestModel>? renewal = null)
    {
        var (_, qcPkcs10) = InsertCard(reader, cardNumber, subject, $"container-{container}");
        var (_, kcPkcs10) = InsertCard(reader, cardNumber, subject, $"container-{container + 1}");
        var requests = issuer.Get<IRequestService>();
        var ca = issuer.Get<DorteLorService>();
        var model = CaServiceTests.NewRequest(qcPkcs10);
        model.MasterRequest = model.MasterRequest with { BillingType = CertificateBillingType.Q_TW_CZ };
        model.SlaveRequests.Add(model.MasterRequest with { Pkcs10 = kcPkcs10, BillingType = CertificateBillingType.S_TW });
        renewal?.Invoke(model);
        var request = await requests.CreateRequestAsync(model);
        await ca.ObtainRequestIdAsync(request);
        requests.SelectPayParent(request, (await ca.GetPayParentsAsync(request)).AvailablePayParents.First());
        await ca.SendRequestOnCaAsync(request);
        request.MasterRequest = await ca.CheckRequestStateAsync(request.MasterRequest);
        request.SlaveRequests[0] = await ca.CheckRequestStateAsync(request.SlaveRequests[0]);
        return request;
    }

    /// <summary>The CA (stand-in) issues the card's request, and the certificate is imported onto the card by the program's card provider.</summary>
    public static async Task<X509Certificate2> IssueOntoCardAsync(CoreHost issuer, CoreHost cardHost, string reader, string cardNumber, string pkcs10)
    {
        var request = await SendAsync(issuer, pkcs10);
        var issued = Assert.IsType<IssuedCaRequest>((await issuer.Get<DorteLorService>().CheckRequestStateAsync(request.MasterRequest)).RequestInfo);
        Assert.True(await cardHost.Get<ISmartCardProvider>().ImportCertificateAsync(new SmartCardInfo(cardNumber, reader), issued.IssuedCertificate.RawData, null!));
        return issued.IssuedCertificate;
    }
}
