/*
 * Drives a certificate revocation end to end on the program's host. A certificate is issued for a
 * request that carries a revocation password, and the revocation view model is filled in and asked
 * for the certificate. The route it navigates to is parsed back into the info view model as the
 * view would parse it, and the revocation is run. The theory runs once with the request's password
 * and once with a wrong one. Each run then reads the CA's stored certificate JSON and checks the
 * dialog and navigation calls that follow.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Nodes;
using System.Web;
using CommunityToolkit.Mvvm.Input;
using ELRIVO;
using ValleTra.Routing;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.ViewModels;
using ZALBERIO.ViewModels.ClientCertificate.Revocation;

namespace ZALBERIO.Settings.Tests;

public class ClientCertificateTests
{
    // Characters that the route to the revocation info must carry through its query.
    private const string PASSWORD = "p&ss w+rd%";

    /// <summary>
    /// The PASSWORD row expects the CA to record the revocation; the "wrong" row expects the
    /// certificate to stay unrevoked.
    /// </summary>
    [Theory]
    [InlineData(PASSWORD, true)]
    [InlineData("wrong", false)]
    public async Task Revocation_is_recorded_by_the_CA_only_with_the_request_password(string password, bool revoked)
    {
        // Each run gets a fresh temp folder, so the CA files and database of one row never meet
        // those of the other.
        string root = ProgramHost.NewRoot();
        try
        {
            using var host = new ProgramHost(root);
            using var operatorCertificate = ProgramHost.OperatorCertificate();
            // The operator is logged in with a fresh self-signed certificate and the seeded RA
            // code before any request is issued.
            await host.LoginAsync(operatorCertificate);
            // IssueAsync puts PASSWORD on the request, so only the first row's password matches
            // the one the CA holds.
            string serial = await IssueAsync(host);

            var revocation = host.Get<CertificateRevocationViewModel>();
            revocation.CertificateTypeChangedCommand.Execute(CertificateType.Commercial);
            revocation.CertificateSerialNumber = serial;
            revocation.PasswordForRevocation = password;
            revocation.RevocationReason = revocation.RevocationReasons.Single(x => x.Value == CertificateRevocationReason.KeyCompromised);
            // Getting the certificate makes the first NavigateTo call, to the info route, which
            // the navigator fake records.
            await ((IAsyncRelayCommand)revocation.GetCertificateCommand).ExecuteAsync(null);

            var info = host.Get<CertificateRevocationInfoViewModel>();
            // The recorded route is the only link to the info view model, so the serial and
            // password must survive its encoding.
            OpenInfo(info, (string)host.Navigator.CallsTo(nameof(IViewNavigator.NavigateTo)).Single()[0]!);
            Assert.Equal(serial, info.CertSn);
            // The info lines are the type, the localized reason and the password, in that order;
            // the password must come back unchanged with its &, space, + and %.
            Assert.Equal(new[] { "Commercial", "Key compromised", password }, info.RevocationInfo.Select(x => x.Value));
            await ((IAsyncRelayCommand)info.RevokeCertificateCommand).ExecuteAsync(null);

            // The CA keeps each certificate as a JSON file named by its decimal serial under its
            // sica folder.
            var stored = JsonNode.Parse(File.ReadAllText(Path.Combine(root, "ca", "sica", "certs", serial + ".json")))!;
            Assert.Equal((revoked, revoked ? "KeyCompromised" : null), ((bool)stored["revoked"]!, (string?)stored["revocationReason"]));
            // A refused revocation shows the error and stays on the info view; a done one opens a new revocation.
            Assert.Equal(revoked ? 0 : 1, host.Dialogs.CallsTo(nameof(ITalnevoDialogManager.ShowErrorDetailDialogAsync)).Count());
            // Only a done revocation makes a second navigation; when there is none,
            // SingleOrDefault gives null, which the refused row expects.
            Assert.Equal(revoked ? Routes.ClientCertificate.CertificateRevocation() : null,
                host.Navigator.CallsTo(nameof(IViewNavigator.NavigateTo)).Skip(1).SingleOrDefault()?[0]);
        }
        finally
        {
            ProgramHost.Delete(root);
        }
    }

    /// <summary>What CertificateRevocationInfoView.OnParametersSet does with the route's values.</summary>
    private static void OpenInfo(CertificateRevocationInfoViewModel info, string route)
    {
        var parsed = Routes.FromString(route);
        // Matching the parsed route against the info route's template yields exactly one path
        // token, which holds the serial.
        new RouteMatcher().Match(new RouteCollection([Routes.FromString(Routes.ClientCertificate.CERTIFICATE_REVOCATION_INFO)]), parsed, out var values);
        var query = parsed.QueryParameters!;
        // The serial travels as a Base64Url path token and is URL-decoded after decoding. The
        // password is URL-decoded once more from the query. Type and reason are parsed as enum
        // names.
        info.Init(Base64Url.Parse((string)values.Single().tokenValue!).ToString(urlDecode: true), Enum.Parse<CertificateType>(query["type"]),
            HttpUtility.UrlDecode(query["revocationPassword"]), Enum.Parse<CertificateRevocationReason>(query["reason"]));
    }

    /// <summary>A certificate issued by the CA stand-in for a request with the revocation password.</summary>
    private static async Task<string> IssueAsync(ProgramHost host)
    {
        using var key = RSA.Create(2048);
        var requests = host.Get<IRequestService>();
        var ca = host.Get<DorteLorService>();
        var request = await requests.CreateRequestAsync(ProgramHost.NewRequest(new CertificateRequest("CN=Anna Lee, C=CZ", key, HashAlgorithmName.SHA256,
            RSASignaturePadding.Pkcs1).CreateSigningRequestPem(), PASSWORD));
        // The CA calls run in this order: obtain a request id, choose a pay parent from the CA's
        // list, send, then check the state.
        await ca.ObtainRequestIdAsync(request);
        requests.SelectPayParent(request, (await ca.GetPayParentsAsync(request)).AvailablePayParents.First());
        await ca.SendRequestOnCaAsync(request);
        // The cast fails the test unless the state check reports the request as issued; the
        // decimal serial is what the revocation form takes.
        return ((IssuedCaRequest)(await ca.CheckRequestStateAsync(request.MasterRequest)).RequestInfo).IssuedCertificate.SerialNumberDec;
    }
}
