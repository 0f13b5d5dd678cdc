/*
 * Lets the user pick a month and year and opens a statistics page for them through
 * IWebLinkHelper.OpenBicaStatistics, passing the Ra code taken from stored settings. Month and
 * Year start at the previous calendar month and can be bound. Init must run before
 * ShowStatisticsCommand executes, because Init is the only place that loads _raSettings. Any
 * failure while opening the link, including missing settings, is logged and reported in an error
 * dialog rather than propagated.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Services.UserSettings;
using ValleTra.Abstractions.Localization;
using Microsoft.Extensions.Logging;

namespace ZALBERIO.ViewModels.Settings.Statistics;

public class StatisticsViewModel : ObservableObject
{
    private readonly ILogger<StatisticsViewModel> _logger;
    private readonly IStringLocalizer _stringLocalizer;
    private readonly IRaSettingsService _raSettingsService;
    private readonly IWebLinkHelper _webLinkHelper;
    private readonly ITalnevoDialogManager _dialogManager;

    /// <summary>
    /// Assigned only by Init; it stays null until Init runs.
    /// </summary>
    private Abstractions.Models.UserSettings.RaSettings _raSettings;
    private int _month;
    private int _year;

    public StatisticsViewModel() //DesignTime
    {
        // Both values come from the date one month back; for any day in January of year Y, this
        // gives Month 12 and Year Y-1.
        _month = DateTime.Now.AddMonths(-1).Month;
        _year = DateTime.Now.AddMonths(-1).Year;
    }

    public StatisticsViewModel(
        ILogger<StatisticsViewModel> logger,
        IStringLocalizer stringLocalizer,
        IRaSettingsService raSettingsService,
        IWebLinkHelper webLinkHelper,
        ITalnevoDialogManager dialogManager)
    {
        _month = DateTime.Now.AddMonths(-1).Month;
        _year = DateTime.Now.AddMonths(-1).Year;

        _logger = logger;
        _stringLocalizer = stringLocalizer;
        _raSettingsService = raSettingsService;
        _webLinkHelper = webLinkHelper;
        _dialogManager = dialogManager;

        InitCommands();
    }

    /// <summary>
    /// There is no range check: any int is accepted and passed unchanged to OpenBicaStatistics.
    /// </summary>
    public int Month
    {
        get => _month;
        set => SetProperty(ref _month, value);
    }

    public int Year
    {
        get => _year;
        set => SetProperty(ref _year, value);
    }
   

    public ICommand ShowStatisticsCommand { get; set; } = null!;

    [MemberNotNull(nameof(ShowStatisticsCommand))]
    private void InitCommands()
    {
        // A synchronous RelayCommand, so ShowStatistics runs on the thread that executes the
        // command.
        ShowStatisticsCommand = new RelayCommand(ShowStatistics);
    }

    private void ShowStatistics()
    {
        try
        {
            // If Init has not run, _raSettings is null and this line throws
            // NullReferenceException, which the catch below handles; the same happens when Ra is
            // null despite the null-forgiving operator.
            _webLinkHelper.OpenBicaStatistics(_raSettings.Ra!.Code, Month, Year);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while opening url");
            // The message key is built from the class name, giving
            // "StatisticsViewModel_ShowStatistics_ErrorMessage".
            _dialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer[$"{nameof(StatisticsViewModel)}_ShowStatistics_ErrorMessage"]);
        }
    }

    public void Init()
    {
        // Reads the settings once; later changes in the settings service are not seen until Init
        // is called again.
        _raSettings = _raSettingsService.GetRaSettings();
    }
}
