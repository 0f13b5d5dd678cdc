/*
 * Checks that print settings saved through SettingsPrintViewModel come back both as GlobalOptions
 * and in a newly resolved view model. The test wires the real settings stack onto a TestHost. An
 * in-memory repository feeds a GlobalSettingsDbConfigurationProvider under the Global section, and
 * GlobalOptions is bound to that section. GlobalSettingsService writes through the same repository
 * and notifier. File and printing services are fakes that supply the language list and two
 * printers.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.GlobalSettings;
using ZALBERIO.Abstractions.Services.Attachments;
using ZALBERIO.Abstractions.Services.GlobalSettings;
using ZALBERIO.Abstractions.Services.UserSettings;
using ZALBERIO.Core.Configuration;
using ZALBERIO.Core.Services.GlobalSettings;
using ZALBERIO.Infrastructure.Entities.GlobalSettings;
using ZALBERIO.Infrastructure.Repositories.GlobalSettings;
using ZALBERIO.ViewModels.Settings.Print;

namespace ZALBERIO.ViewModels.Tests;

public class PrintSettingsTests
{
    [Fact]
    public async Task Saved_print_settings_come_back_as_the_global_options()
    {
        var host = new TestHost();
        var repository = new MemorySettings();
        var notifier = new GlobalSettingsChangedNotifier();
        var configuration = new ConfigurationBuilder().Add(new GlobalSettingsDbConfigurationSource("Global")).Build();
        ((GlobalSettingsDbConfigurationProvider)configuration.Providers.Single()).Initialize(repository, notifier);
        host.Services.AddSingleton<IConfiguration>(configuration).AddSingleton<IGlobalSettingsRepository>(repository)
            .AddSingleton<IConfigurationChangedNotifier<GlobalOptions>>(notifier).AddTransient<IGlobalSettingsService, GlobalSettingsService>()
            .AddOptions<GlobalOptions>().BindConfiguration("Global");
        // The language file is two CRLF-separated codes, cs and en; the view model's language with
        // Name en is then picked.
        host.FakeOf<IFileProvider>().On(nameof(IFileProvider.ReadFile), _ => "cs\r\nen\r\n"u8.ToArray());
        host.FakeOf<IPrintingService>().On(nameof(IPrintingService.GetPrinters), _ => new List<string> { "Office", "Desk" });

        var settings = host.Get<SettingsPrintViewModel>();
        settings.DefaultLanguage = settings.Languages.Single(x => x.Value.Name == "en").Value;
        settings.SelectedPrinter = "Desk";
        settings.CopiesCount = 3;
        settings.DirectPrint = true;
        await ((IAsyncRelayCommand)settings.SaveChangesCommand).ExecuteAsync(null);

        var options = host.Get<IOptionsMonitor<GlobalOptions>>().CurrentValue;
        Assert.Equal(("en", "Desk", (int?)3, true), (options.ProtocolLanguage, options.PrinterName, options.PrintCopyCount, options.IsDirectPrintEnabled));
        var reopened = host.Get<SettingsPrintViewModel>();
        // CopiesCount is a decimal? on the view model while the option is an int?, hence the two
        // different casts of 3.
        Assert.Equal(("en", "Desk", (decimal?)3), (reopened.DefaultLanguage?.Name, reopened.SelectedPrinter, reopened.CopiesCount));
    }

    /// <summary>
    /// Dictionary-backed repository: UpdateSettingsAsync adds or overwrites a key, and GetSettings
    /// gives null for an unknown key.
    /// </summary>
    private sealed class MemorySettings : IGlobalSettingsRepository
    {
        private readonly Dictionary<string, string?> _values = new();
        public List<GlobalSettingsEntity> GetAll() => _values.Select(x => new GlobalSettingsEntity(x.Key, x.Value)).ToList();
        public string? GetSettings(string key) => _values.GetValueOrDefault(key);
        public Task UpdateSettingsAsync(string key, string? value) => Task.FromResult(_values[key] = value);
    }
}
