using System.Globalization;
using System.Text;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.GlobalSettings;
using ZALBERIO.Abstractions.Services.Attachments;
using ZALBERIO.Abstractions.Services.GlobalSettings;
using ZALBERIO.Guard;

namespace ZALBERIO.ViewModels.Settings.Print;

/// <summary>
/// View model of <see cref="Routes.Settings.Print"/>: the default protocol language, printer, copy
/// count and direct printing. The values start from the global settings and are written back, all
/// four together, by SaveChangesCommand.
/// </summary>
public class SettingsPrintViewModel : ObservableObject
{
    /// <summary>
    /// Keys of the global settings in the database, the same keys the global settings
    /// configuration source reads into <see cref="GlobalOptions"/>.
    /// </summary>
    private const string KEY_PROTOCOL_LANGUAGE = "ProtocolLanguage";
    private const string KEY_PRINTER_NAME = "PrintName";
    private const string KEY_PRINT_COPIES = "PrintCopies";
    private const string KEY_DIRECT_PRINT = "PrintDirect";

    private readonly ILogger<SettingsPrintViewModel> _logger;
    private readonly IStringLocalizer _stringLocalizer;
    private readonly ITalnevoDialogManager _dialogManager;
    private readonly IGlobalSettingsService _globalSettingsService;

    private CultureInfo? _defaultLanguage;
    private string? _selectedPrinter;
    private decimal? _copiesCount;
    private bool _directPrint;

    /// <summary>
    /// Design-time constructor with sample languages and printers and no services.
    /// </summary>
    public SettingsPrintViewModel()
    {
        ThrowHelper.EnsureDesignTime();
        Languages = LocalizableValue.FromStringsToCultureInfo(["cs", "sk", "en"], LocalizableValue.RESX_PREFIX_LANGUAGE);
        Printers = ["Printer 1", "Printer 2"];
        _defaultLanguage = Languages[0].Value;
        _selectedPrinter = Printers[0];
        _copiesCount = 2;
        SaveChangesCommand = new AsyncRelayCommand(() => Task.CompletedTask);
    }

    public SettingsPrintViewModel(
        ILogger<SettingsPrintViewModel> logger,
        IStringLocalizer stringLocalizer,
        ITalnevoDialogManager dialogManager,
        IFileProvider fileProvider,
        IPrintingService printingService,
        IGlobalSettingsService globalSettingsService,
        IOptionsMonitor<GlobalOptions> globalOptions)
    {
        _logger = logger;
        _stringLocalizer = stringLocalizer;
        _dialogManager = dialogManager;
        _globalSettingsService = globalSettingsService;

        // The same language list the protocols are offered in, one culture name a line.
        var supportedCultures = Encoding.UTF8.GetString(fileProvider.ReadFile(KnownDataFile.CaBicaLanguages)).ReplaceLineEndings().Split(Environment.NewLine);
        Languages = LocalizableValue.GetLocalizedLanguages(supportedCultures);
        Printers = printingService.GetPrinters();

        // A stored language that is not offered any more, or none, leaves the choice empty.
        var options = globalOptions.CurrentValue;
        _defaultLanguage = Languages.FirstOrDefault(x => x.Value.Name == options.ProtocolLanguage)?.Value;
        _selectedPrinter = options.PrinterName;
        _copiesCount = options.PrintCopyCount;
        _directPrint = options.IsDirectPrintEnabled;

        SaveChangesCommand = new AsyncRelayCommand(SaveChangesAsync);
    }

    public LocalizableValue<CultureInfo>[] Languages { get; }

    public List<string> Printers { get; }

    public CultureInfo? DefaultLanguage
    {
        get => _defaultLanguage;
        set => SetProperty(ref _defaultLanguage, value);
    }

    public string? SelectedPrinter
    {
        get => _selectedPrinter;
        set => SetProperty(ref _selectedPrinter, value);
    }

    /// <summary>
    /// Decimal because the number box edits decimals; it is stored as a whole number.
    /// </summary>
    public decimal? CopiesCount
    {
        get => _copiesCount;
        set => SetProperty(ref _copiesCount, value);
    }

    public bool DirectPrint
    {
        get => _directPrint;
        set => SetProperty(ref _directPrint, value);
    }

    public ICommand SaveChangesCommand { get; }

    /// <summary>
    /// Unset values are stored as null. A failure stops at the setting that failed; the ones
    /// before it stay saved.
    /// </summary>
    private async Task SaveChangesAsync()
    {
        try
        {
            _logger.LogInformation("Saving print settings: language {Language}, printer {Printer}, copies {Copies}, direct print {DirectPrint}",
                DefaultLanguage?.Name, SelectedPrinter, CopiesCount, DirectPrint);

            await _globalSettingsService.UpdateSettingsAsync(KEY_PROTOCOL_LANGUAGE, DefaultLanguage?.Name);
            await _globalSettingsService.UpdateSettingsAsync(KEY_PRINTER_NAME, SelectedPrinter);
            await _globalSettingsService.UpdateSettingsAsync(KEY_PRINT_COPIES, (int?)CopiesCount);
            await _globalSettingsService.UpdateSettingsAsync(KEY_DIRECT_PRINT, DirectPrint);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Error while saving print settings");
            await _dialogManager.ShowErrorDetailDialogAsync(e, _stringLocalizer["SettingsPrintViewModel_SaveChangesAsync_ErrorMessage"]);
        }
    }
}
