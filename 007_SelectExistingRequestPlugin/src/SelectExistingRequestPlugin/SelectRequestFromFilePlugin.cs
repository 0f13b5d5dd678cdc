/*
 * Load-request plugin that asks the dialog manager for a file path, rejects a cancelled choice or
 * a missing file, and reads the chosen file through IFileProvider into RaInData. All of its texts
 * come from its own Strings resources. It uses them through its own localizer for the dialogs, and
 * through the resx names and keys it reports to the host.
 */
using ZALBERIO;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Plugins;
using ValleTra.Abstractions;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using Microsoft.Extensions.Logging;
using SelectExistingRequestPlugin.Resources;

namespace SelectExistingRequestPlugin;

/// <summary>
/// Plugin that lets the user pick a request file and returns its bytes.
/// </summary>
public class SelectRequestFromFilePlugin : RaInPlugin
{
    private readonly ILogger<SelectRequestFromFilePlugin> _logger;
    private readonly IDialogManager _dialogManager;
    private readonly IFileProvider _fileProvider;
    private readonly IStringLocalizer _stringLocalizer;

    public SelectRequestFromFilePlugin(ILogger<SelectRequestFromFilePlugin> logger, IDialogManager dialogManager, IStringLocalizerFactory stringLocalizerFactory, IFileProvider fileProvider)
    {
        _logger = logger;
        _dialogManager = dialogManager;
        _fileProvider = fileProvider;
        // The localizer is bound to this assembly's Strings resources, so the dialog texts come
        // from the plugin and not from the host application.
        _stringLocalizer = stringLocalizerFactory.Create(typeof(Strings).FullName, typeof(Strings).Assembly);
        // These are resource key names, not texts; whoever shows the plugin action looks them up
        // in ResxDictionaryName within ResxAssemblyName.
        UiActionResxKey = nameof(Strings.SelectRequestFromFilePlugin_SelectRequestFromFile_Title);
        UiDescriptionResxKey = nameof(Strings.SelectRequestFromFilePlugin_SelectRequestFromFile_Description);
        ResxAssemblyName = typeof(Strings).Assembly.FullName;
        ResxDictionaryName = typeof(Strings).FullName;
    }

    /// <inheritdoc />
    public override string UiActionResxKey { get; }

    /// <inheritdoc />
    public override string UiDescriptionResxKey { get; }

    /// <inheritdoc />
    public override string ResxAssemblyName { get; }

    /// <inheritdoc />
    public override string ResxDictionaryName { get; }

    /// <inheritdoc />
    public sealed override RaInPluginType Section => RaInPluginType.LoadRequest;

    /// <inheritdoc />
    public override string Id => nameof(SelectRequestFromFilePlugin);

    /// <inheritdoc />
    public override async Task<RaInData?> ExecuteAsync()
    {
        _logger.LogInformation("SelectRequestFromFilePlugin started");

        // The dialog offers two filters, request files and all files, each built from a localized
        // name and a localized pattern.
        var path = await _dialogManager.ShowOpenFileDialogAsync(new OpenFileDialogOptions
        {
            Title = _stringLocalizer[nameof(Strings.SelectRequestFromFilePlugin_SelectRequestFromFile_FileDialog)],
            DialogId = Id,
            Filter =
            [
                new FileFilter(_stringLocalizer[nameof(Strings.SelectRequestFromFilePlugin_RequestFile_FileDialog_FileName)],
                    _stringLocalizer[nameof(Strings.SelectRequestFromFilePlugin_RequestFile_FileDialog_FileFilter)]),
                new FileFilter(_stringLocalizer[nameof(Strings.SelectRequestFromFilePlugin_AllFiles_FileDialog_FileName)],
                    _stringLocalizer[nameof(Strings.SelectRequestFromFilePlugin_AllFiles_FileDialog_FileFilter)]),
            ],
        });

        // A cancelled dialog ends the plugin with no data.
        if (path.IsNullOrEmpty())
        {
            _logger.LogWarning("No request file selected");
            return null;
        }

        // File.Exists is also false for a directory or for a path that cannot be checked, and each
        // of these cases gets the same not-found dialog.
        if (!File.Exists(path))
        {
            _logger.LogError("Request file {RequestFile} not found", path);
            // The message is built from two localized parts with the path shown in bold between
            // them.
            await _dialogManager.ShowErrorDialogAsync(_stringLocalizer[nameof(Strings.Error)],
                _stringLocalizer[nameof(Strings.OK)],
                _stringLocalizer[nameof(Strings.SelectRequestFromFilePlugin_FileNotFound_Part1)], (path, StyleableString.FontWeight.Bold),
                _stringLocalizer[nameof(Strings.SelectRequestFromFilePlugin_FileNotFound_Part2)]);
            return null;
        }

        _logger.LogInformation("Reading request file {RequestFile}", path);
        // Read errors are not caught here and reach the caller of ExecuteAsync.
        return new RaInData(await _fileProvider.ReadFileAsync(path));
    }
}
