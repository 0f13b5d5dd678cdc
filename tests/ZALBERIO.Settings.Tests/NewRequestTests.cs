/*
 * Checks that a request made through the common create-request plug-in generates its key on a
 * software client card and takes its subject from that card. The card store is pointed into the
 * test's data folder, and a card with a name file is laid out before the host starts. The
 * plug-in's output is then turned into a request. The test compares the card's new container files
 * with the request's PKCS#10, public key and subject.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using ValleTra.Abstractions.Dialogs;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Services.Plugins;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.ViewModels.Tests;

namespace ZALBERIO.Settings.Tests;

/// <summary>A new request through CreateRequestCommonPlugin, NewCert (stubs/NewCert beside the program) started by the program.</summary>
public class NewRequestTests
{
    [Fact]
    public async Task New_request_makes_the_key_on_the_client_card_and_becomes_a_request_named_after_the_card()
    {
        string root = ProgramHost.NewRoot();
        try
        {
            // The plug-in goes into the data folder's plugins directory before the host is built,
            // which is where the host's Plugins:PluginDirectory points.
            CertificateManagementTests.InstallPlugin(root, "NewCertCreateRequestPlugin");
            DalneVo.CardStore.Root = Path.Combine(root, "cards");
            // Reader name and card number are the two folder levels of a card in the store;
            // name.txt holds the holder's name.
            string card = Directory.CreateDirectory(Path.Combine(DalneVo.CardStore.Root, "Client Reader", "5000600070008000")).FullName;
            File.WriteAllText(Path.Combine(card, "name.txt"), "Anna Lee");
            using var host = new ProgramHost(root);
            // The plug-in shows a wait dialog, so the dialog fake is given a fake wait dialog to
            // return.
            host.Dialogs.On(nameof(ITalnevoDialogManager.ShowDisposableWaitDialogAsync), _ => Fake<IWaitDialog>.Create().Object);
            using var operatorCertificate = ProgramHost.OperatorCertificate();
            await host.LoginAsync(operatorCertificate);

            var plugin = host.Get<IPluginService>().RaInPlugins.Single(x => x.Id == "CreateRequestCommonPlugin");
            var requests = host.Get<IRequestService>();
            // The plug-in's result must be RaInData, which the request service turns into a stored
            // request.
            var request = await requests.CreateRequestFromDataAsync(Assert.IsType<RaInData>(await plugin.ExecuteAsync()));

            // The key and the request are kept in a new container of the card (README's card layout).
            string container = Assert.Single(Directory.GetDirectories(card));
            // The PEM is loaded so its public key can be compared with the key file written into
            // the container.
            var pkcs10 = CertificateRequest.LoadSigningRequestPem(request.MasterRequest.Pkcs10, HashAlgorithmName.SHA256);
            using var key = RSA.Create();
            key.ImportFromPem(File.ReadAllText(Path.Combine(container, "AtSignature.key")));
            // The key file's public key must equal the request's, which proves the request was
            // made from the key on the card.
            Assert.Equal(key.ExportSubjectPublicKeyInfo(), pkcs10.PublicKey.ExportSubjectPublicKeyInfo());
            Assert.Equal(File.ReadAllText(Path.Combine(container, "AtSignature.req")).Trim(), request.MasterRequest.Pkcs10.Trim());
            // ClientGeneralCzech.json gives the country; the card's name is the common name.
            Assert.Equal(("Anna Lee", "CN=Anna Lee, C=CZ"), (request.CommonName, pkcs10.SubjectName.Name));
            // As the validation screen reads it.
            Assert.NotNull(requests.SplitPkcs10(request.MasterRequest).KeyUsage);
        }
        finally
        {
            ProgramHost.Delete(root);
        }
    }
}
