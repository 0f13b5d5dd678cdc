/*
 * Tests tools offered by the main window and the tools window on a ProgramHost over a temporary
 * root. The helpdesk test turns off archive encryption and answers the folder picker with a folder
 * under root. It then checks the archive's name, its nine entries and the login line in its log.
 * The log test writes a line through the host's logger, flushes NLog and expects the log stream
 * view model to load it.
 */
using System.IO.Compression;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using ZALBERIO.Abstractions;
using ZALBERIO.ViewModels;
using ZALBERIO.ViewModels.Tools;

namespace ZALBERIO.Settings.Tests;

public class ToolsTests
{
    [Fact]
    public async Task Helpdesk_archive_from_the_main_window_lands_in_the_chosen_folder()
    {
        string root = ProgramHost.NewRoot();
        try
        {
            // With encryption off, ZipFile.OpenRead can read the entries checked below.
            using var host = new ProgramHost(root, new() { ["Helpdesk:EncryptArchive"] = "false" });
            using var operatorCertificate = ProgramHost.OperatorCertificate();
            await host.LoginAsync(operatorCertificate);
            string folder = Directory.CreateDirectory(Path.Combine(root, "helpdesk")).FullName;
            // The folder picker fake returns the folder created above, so the folder holds exactly
            // one file afterwards.
            host.Dialogs.On(nameof(ITalnevoDialogManager.ShowFolderPickerDialogAsync), _ => folder);

            await ((IAsyncRelayCommand)host.Get<MainWindowViewModel>().CreateHelpDeskFileCommand).ExecuteAsync(null);

            Assert.Empty(host.Dialogs.CallsTo(nameof(ITalnevoDialogManager.ShowErrorDialogAsync)));
            string archive = Directory.GetFiles(folder).Single();
            // Fixed prefix, then five two-digit groups and one four-digit group joined by
            // underscores, ending in .zip.
            Assert.Matches(@"^ZALBERIO\.Diagnostic\.RATS\.\d\d_\d\d_\d\d_\d\d_\d\d_\d{4}\.zip$", Path.GetFileName(archive));
            using var zip = ZipFile.OpenRead(archive);
            // Entries are sorted ordinally, so the check does not depend on the order they were
            // written in the archive.
            Assert.Equal(new[] { "AuthenticationState.json", "Configuration.txt", "Plugins.html", "RequestScreenViewModel.json", "Requests.json",
                "X509StoreCaAsHtml.html", "X509StoreMyAsHtml.html", "ZALBERIO.0.log", "ZALBERIO.log" }, zip.Entries.Select(x => x.FullName).Order(StringComparer.Ordinal));
            using var log = new StreamReader(zip.GetEntry("ZALBERIO.log")!.Open());
            Assert.Contains("Operator logged in", log.ReadToEnd());
        }
        finally
        {
            ProgramHost.Delete(root);
        }
    }

    [Fact]
    public void Tools_window_log_stream_loads_the_program_log()
    {
        string root = ProgramHost.NewRoot();
        try
        {
            using var host = new ProgramHost(root);
            host.Get<ILogger<ToolsTests>>().LogInformation("Tools window check");
            // Flush writes out pending NLog output before the view model reads the log file.
            NLog.LogManager.Flush();
            var logStream = host.Get<LogStreamViewModel>();

            logStream.LoadLogFileCommand.Execute(null);

            Assert.Contains("|INFO|ZALBERIO.Settings.Tests.ToolsTests|Tools window check", logStream.LogFileContent);
        }
        finally
        {
            ProgramHost.Delete(root);
        }
    }
}
