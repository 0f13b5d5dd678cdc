/*
 * Reads a log file's full text into a bindable property on demand. The file path is resolved once
 * in the constructor, and a null or empty name leaves no file to read. LoadLogFile and ForceGC are
 * exposed as commands. Dispose clears the loaded text once.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Services.Utils;

namespace ZALBERIO.ViewModels.Tools;

public class LogStreamViewModel : ObservableObject, IDisposable
{
    private readonly FileInfo _logFile;
    public readonly LogFileNameResolver _logFileNameResolver;
    
    private bool _disposedValue;

    // Both observed props
    private string _logFileContent;
    private bool _wordWrap = true;

    public LogStreamViewModel(LogFileNameResolver logFileNameResolver)
    {
        ForceGCCommand = new RelayCommand(ForceGC);
        LoadLogFileCommand = new RelayCommand(LoadLogFile);

        _logFileNameResolver = logFileNameResolver;

        // The name is read only here, so a later change in what the resolver returns is not picked
        // up.
        var logFileName = _logFileNameResolver.GetLogFileName();

        if (!logFileName.IsNullOrEmpty())
        {
            _logFile = new FileInfo(logFileName);
        }
    }

    #region Properties

    public string LogFileContent
    {
        get => _logFileContent;
        set => SetProperty(ref _logFileContent, value);
    }

    public bool WordWrap
    {
        get => _wordWrap;
        set => SetProperty(ref _wordWrap, value);
    }

    #endregion Properties

    protected virtual void Dispose(bool disposing)
    {
        if (!_disposedValue)
        {
            // Clearing the content drops the large string the view may be bound to; the flag makes
            // repeat calls do nothing.
            LogFileContent = "";

            _disposedValue = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this); //-V3013
    }

    #region Commands

    public ICommand ForceGCCommand { get; set; }
    public ICommand LoadLogFileCommand { get; set; }

    #endregion Commands

    #region Commands implementations

    private void ForceGC()
    {
        GC.Collect();
        // Blocks until the finalizers queued by the collection have run.
        GC.WaitForPendingFinalizers();
    }

    public void LoadLogFile()
    {
        // FileInfo caches Exists from an earlier check, so without Refresh a log created or
        // deleted after construction would be misjudged.
        _logFile?.Refresh();
        if (_logFile is null || !_logFile.Exists)
        {
            LogFileContent = "";
            return;
        }

        using var streamReader = new StreamReader(_logFile.Open(FileMode.Open
                                                               , FileAccess.Read
                                                               , FileShare.ReadWrite | FileShare.Delete));
        LogFileContent = streamReader.ReadToEnd();
    }

    #endregion Commands implementations
}
