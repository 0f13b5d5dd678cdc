/*
 * Checks that settings outlive a host and follow the logged-in operator. The restart test writes
 * RA and print settings through one ProgramHost, disposes it, and reads them from a second host on
 * the same root. Global options are read before login, RA options only after login, and RA options
 * are cleared again on logout. The connection test points one configured server URL at localhost
 * and expects that row alone to be unavailable.
 */
using Microsoft.Extensions.Options;
using ZALBERIO.Abstractions.Models.GlobalSettings;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Models.UserSettings;
using ZALBERIO.Abstractions.Services.GlobalSettings;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.Services.UserSettings;
using ZALBERIO.ViewModels.Settings.ServerConnectionTest;

namespace ZALBERIO.Settings.Tests;

public class SettingsTests
{
    [Fact]
    public async Task Saved_settings_are_read_back_after_a_restart()
    {
        string root = ProgramHost.NewRoot();
        using var operatorCertificate = ProgramHost.OperatorCertificate();
        try
        {
            // The first host is disposed before the second is built, so the second can only see
            // what was stored under root.
            using (var first = new ProgramHost(root))
            {
                await first.LoginAsync(operatorCertificate);
                await first.Get<IRaSettingsService>().SaveRaSettingsAsync(new RaSettings(new CodeRA(ProgramHost.RA_CODE), "Brno"));
                var global = first.Get<IGlobalSettingsService>();
                // The keys the print settings screen writes.
                await global.UpdateSettingsAsync("ProtocolLanguage", "en");
                await global.UpdateSettingsAsync("PrintName", "Desk");
                await global.UpdateSettingsAsync("PrintCopies", 3);
                await global.UpdateSettingsAsync("PrintDirect", true);
            }

            using var second = new ProgramHost(root);
            // Read before any login, so these values cannot depend on an operator.
            var options = second.Get<IOptionsMonitor<GlobalOptions>>().CurrentValue;
            Assert.Equal(("en", "Desk", (int?)3, true), (options.ProtocolLanguage, options.PrinterName, options.PrintCopyCount, options.IsDirectPrintEnabled));
            await second.LoginAsync(operatorCertificate);
            var ra = second.Get<IOptionsMonitor<RaOptions>>();
            Assert.Equal((new CodeRA(ProgramHost.RA_CODE).Code, "Brno"), (ra.CurrentValue.CodeRa, ra.CurrentValue.Location));

            // Logout drops the operator's values; another operator gets the location of his own RA, not Brno.
            second.Get<IAuthService>().Logout();
            // Reading through the same monitor after logout shows the operator's RA values are
            // dropped, not just hidden.
            Assert.Null(ra.CurrentValue.Location);
            Assert.Empty(ra.CurrentValue.CodesRa);
            // A second call to OperatorCertificate gives a different operator, whose RA location
            // is expected to be Praha.
            using var otherCertificate = ProgramHost.OperatorCertificate();
            await second.LoginAsync(otherCertificate);
            Assert.Equal("Praha", ra.CurrentValue.Location);
        }
        finally
        {
            ProgramHost.Delete(root);
        }
    }

    [Fact]
    public async Task Connection_test_shows_the_server_with_a_wrong_url_as_failed()
    {
        string root = ProgramHost.NewRoot();
        try
        {
            // Only the Test Bica URL is overridden; the expected statuses put that server third of
            // five.
            using var host = new ProgramHost(root, new() { ["AppOptions:Urls:Test:Bica"] = "http://localhost/bica" });
            var test = host.Get<ServerConnectionTestViewModel>();

            await test.InitAsync();

            Assert.Equal(new[] { ConnectionStatus.Available, ConnectionStatus.Available, ConnectionStatus.Unavailable, ConnectionStatus.Available, ConnectionStatus.Available },
                test.Servers.Select(x => x.Status));
        }
        finally
        {
            ProgramHost.Delete(root);
        }
    }
}
