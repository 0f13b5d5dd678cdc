/*
 * Tests the renewal info step of a client renewal request on a full ProgramHost over a temporary
 * root folder. RenewalAsync builds the host, logs in an operator, creates a request with the
 * RENEWAL text and validates it. It then advances the request to the previous-certificate-info
 * route, where each test initialises RequestRenewaInfoViewModel on it. One test checks the values
 * read from the request text and the move on to recapitulation. The other writes a pay-parent list
 * with no pay parent for the request's type and checks the error shown and the correction state.
 */
using CommunityToolkit.Mvvm.Input;
using ValleTra.Abstractions.Dialogs;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.ViewModels;
using ZALBERIO.ViewModels.Request.Renewal.RequestRenewalInfo;
using ZALBERIO.ViewModels.Tests;

namespace ZALBERIO.Settings.Tests;

/// <summary>The renewal info step of a renewal request, on the program's host and the CA stand-in.</summary>
public class RequestRenewalTests
{
    /// <summary>
    /// The view model is expected to give RENEWALSN back as both the previous master and the
    /// signing serial number, and CHALLENGEPASSWORD as the challenge password.
    /// </summary>
    private const string RENEWAL = "RENEWAL=yes\nRENEWALSN=4711\nTYPE=S-PE\nCHALLENGEPASSWORD=Secret42\n";

    /// <summary>A client renewal request (as the renewal plug-ins give it) validated up to the renewal info step.</summary>
    private static async Task<(ProgramHost, RequestModel)> RenewalAsync(string root, params (string, string)[] properties)
    {
        // The host is not disposed here: it is returned to the caller, which owns it and disposes
        // it with using var _.
        var host = new ProgramHost(root);
        // Every wait-dialog request during validation is answered with a fresh fake wait dialog.
        host.Dialogs.On(nameof(IDialogManager.ShowDisposableWaitDialogAsync), _ => Fake<IWaitDialog>.Create().Object);
        using var operatorCertificate = ProgramHost.OperatorCertificate();
        await host.LoginAsync(operatorCertificate);
        // Renewal=client comes first, and a caller's properties follow, as RecommendedPayParentId
        // does in the theory below.
        var request = await RequestListTests.CreateAsync(host, "CN=Anna Lee, C=CZ", RENEWAL, [("Renewal", "client"), .. properties]);
        var requests = host.Get<IRequestService>();
        await requests.ValidateRequestAsync(request);
        // Checking the route inside the helper makes a test fail here if validation did not bring
        // the request to the renewal step.
        Assert.Equal(Routes.Request.Renewal.PreviousCertificateInfo(request.Id), await requests.AdvanceRequestAsync(request));
        return (host, request);
    }

    [Fact]
    public async Task Renewal_info_shows_the_previous_certificate_and_moves_on_to_recapitulation()
    {
        string root = ProgramHost.NewRoot();
        try
        {
            var (host, request) = await RenewalAsync(root);
            using var _ = host;
            var info = host.Get<RequestRenewaInfoViewModel>();
            await info.InitAsync(request.Id);

            Assert.Equal(("4711", "4711", "Secret42", true), (info.PreviousMasterCertSn, info.SigningCertSn, info.ChallengePassword, info.SendZip));
            Assert.False(info.PayParentNotFound);
            Assert.Equal("1000", info.Request!.SelectedPayParent!.PayParentId); // the CA's default of the seeded pay parents
            Assert.False(string.IsNullOrEmpty(info.Request.MasterRequestCaId));

            // Only the hour is set; the stored acceptance time is later checked by its Hour alone,
            // 9.
            info.RequestAcceptanceTime_hh = 9;
            await ((IAsyncRelayCommand)info.GoNextCommand).ExecuteAsync(null);

            Assert.Equal(Routes.Request.RequestRecapitulation(request.Id), RequestListTests.LastRoute(host));
            var stored = await host.Get<IRequestService>().GetRequestAsync(request.Id);
            Assert.Equal((RequestStep.Recapitulate, "4711", 9, CertSend.AsZip, "1000"), (stored.State, stored.CertificateRenewal!.RenewingCertificateSerialNumber,
                stored.CertificateRenewal.RequestAcceptanceTime!.Value.Hour, stored.AdditionalCertificateInfo!.CertSendType, stored.SelectedPayParent!.PayParentId));
        }
        finally
        {
            ProgramHost.Delete(root);
        }
    }

    /// <summary>
    /// Two rows: pay parent 3000 exists but does not pay for S-PE, and an empty previous pay parent
    /// is reported as payer 0.
    /// </summary>
    [Theory]
    [InlineData("3000", "A renewal request can't be issued with payer 3000 (Employer): CERT_TYPE Employer does not pay for S-PE.")]
    [InlineData("", "The payer 0 was not found.")]
    public async Task Renewal_without_a_pay_parent_for_it_shows_why_and_selects_none(string previousPayParent, string error)
    {
        string root = ProgramHost.NewRoot();
        try
        {
            // The CA's only pay parent pays for qualified certificates only.
            File.WriteAllText(Directory.CreateDirectory(Path.Combine(root, "ca", "bica")).FullName + "/payparents.json", """
                [{ "certTypes": ["Q-PE-CZ"], "payParent": { "id": "3000", "name": "Employer", "opraInstruction": "",
                   "price": { "currency": "CZK", "currencySign": "Kč", "withoutVatPrice": "0.00", "withVatPrice": "0.00", "isWithoutVat": "0" },
                   "billingData": { "firmName": "Employer" }, "saleHardware": [], "publishCert": "1", "sendCert": "0", "emailRequired": "0",
                   "insertIntoStorage": "0", "ePozp": { "value": "0", "canUsePaperConfirmationOfEmployment": "1" } } }]
                """);
            var (host, request) = await RenewalAsync(root, ("RecommendedPayParentId", previousPayParent));
            using var _ = host;
            var info = host.Get<RequestRenewaInfoViewModel>();
            await info.InitAsync(request.Id);

            Assert.Equal((true, error), (info.PayParentNotFound, info.PayParentError));
            Assert.Null(info.Request!.SelectedPayParent);
            // A pay parent that cannot be used moves the stored request to the correction step
            // instead of leaving it at the renewal step.
            Assert.Equal(RequestStep.Step207_Correction, (await host.Get<IRequestService>().GetRequestAsync(request.Id)).State);
        }
        finally
        {
            ProgramHost.Delete(root);
        }
    }
}
