/*
 * Tests the statistics and used-certificates settings pages on a ProgramHost over a temporary
 * root. The statistics test registers a recording IWebLinkHelper fake and checks the arguments of
 * the single OpenBicaStatistics call. The used-certificates test first downloads the certificate
 * providers list. It then compares each list's single row with the CA certificate file under root.
 */
using System.Security.Cryptography.X509Certificates;
using Microsoft.Extensions.DependencyInjection;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.ViewModels.Settings.Statistics;
using ZALBERIO.ViewModels.Settings.UsedCertificates;
using ZALBERIO.ViewModels.Tests;

namespace ZALBERIO.Settings.Tests;

/// <summary>Settings > statistics and used certificates on the program's host.</summary>
public class StatisticsAndUsedCertificatesTests
{
    /// <summary>The page opens in a browser: a recording link helper stands in.</summary>
    [Fact]
    public async Task Statistics_open_for_the_operators_RA_and_the_chosen_month()
    {
        string root = ProgramHost.NewRoot();
        // Created before the host so the same object can be registered in configure and inspected
        // after the command runs.
        var links = Fake<IWebLinkHelper>.Create();
        try
        {
            using var host = new ProgramHost(root, configure: s => s.AddSingleton(links.Object));
            using var operatorCertificate = ProgramHost.OperatorCertificate();
            await host.LoginAsync(operatorCertificate);
            var vm = host.Get<StatisticsViewModel>();
            var lastMonth = DateTime.Now.AddMonths(-1);
            // The view model starts on the previous month, so the year stays last month's even
            // after Month is changed to 3. In January, for example, that is the previous year.
            Assert.Equal((lastMonth.Month, lastMonth.Year), (vm.Month, vm.Year));

            vm.Init();
            vm.Month = 3;
            vm.ShowStatisticsCommand.Execute(null);

            Assert.Equal([new CodeRA(ProgramHost.RA_CODE).Code, 3, lastMonth.Year], links.CallsTo(nameof(IWebLinkHelper.OpenBicaStatistics)).Single());
        }
        finally
        {
            ProgramHost.Delete(root);
        }
    }

    [Fact]
    public async Task Used_certificates_show_the_commercial_and_qualified_CA_certificates_with_the_days_left()
    {
        string root = ProgramHost.NewRoot();
        try
        {
            using var host = new ProgramHost(root);
            // As the login screen does before the operator logs in.
            await host.Get<ICertificateService>().DownloadCertificateProvidersListAsync();
            var vm = host.Get<UsedCertificatesViewModel>();

            vm.Init();

            // Commercial rows are matched with the sica CA file, qualified rows with qica.
            foreach (var (rows, ca) in new[] { (vm.CommCertificates, "sica"), (vm.QualCertificates, "qica") })
            {
                using var issuer = X509CertificateLoader.LoadCertificateFromFile(Path.Combine(root, "ca", ca, "ca", "ca.crt"));
                var row = Assert.Single(rows);
                Assert.Equal(issuer.Thumbprint, row.Issuer.Certificate.Thumbprint);
                // Days left is the whole-day part of the time until the issuer's NotAfter, cut
                // toward zero by the int cast; the row holds it as text in Values[1].
                Assert.Equal(((int)(issuer.NotAfter - DateTime.Now).TotalDays).ToString(), row.Values[1].Value);
            }
        }
        finally
        {
            ProgramHost.Delete(root);
        }
    }
}
