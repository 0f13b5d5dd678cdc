// Stand-in for ValleTra.AvaloniaUI.Localization.Internal.StringLocalizationResolver: the process-wide
// source of texts for the Loc markup extension. It holds the main localizer and, for views that name
// another dictionary (plug-ins: Loc.Assembly / Loc.Dictionary), one localizer per dictionary that
// follows the main localizer's culture.
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Reflection;
using ValleTra.Abstractions.Localization;

namespace ValleTra.AvaloniaUI.Localization.Internal;

public class StringLocalizationResolver
{
    private static StringLocalizationResolver? _instance;
    private readonly ConcurrentDictionary<(string Assembly, string Dictionary), IStringLocalizer?> _dictionaries = new();

    public StringLocalizationResolver(IStringLocalizer stringLocalizer)
    {
        StringLocalizer = stringLocalizer;
        stringLocalizer.CultureChanged += (_, _) => LocalizationNotifier.Instance.Refresh();
    }

    /// <summary>The resolver the Loc markup extension uses; setting it refreshes every Loc text.</summary>
    public static StringLocalizationResolver? Instance
    {
        get => _instance;
        set
        {
            _instance = value;
            LocalizationNotifier.Instance.Refresh();
        }
    }

    public IStringLocalizer StringLocalizer { get; }

    /// <summary>
    /// The localizer for the named dictionary of the named assembly (both set), else the main one.
    /// A dictionary that can't be found falls back to the main localizer too.
    /// </summary>
    public IStringLocalizer Get(string? assemblyName, string? dictionaryName)
    {
        if (string.IsNullOrEmpty(assemblyName) || string.IsNullOrEmpty(dictionaryName))
        {
            return StringLocalizer;
        }

        var localizer = _dictionaries.GetOrAdd((assemblyName, dictionaryName), key => Create(key.Assembly, key.Dictionary));
        if (localizer is null)
        {
            return StringLocalizer;
        }

        localizer.CurrentCulture = StringLocalizer.CurrentCulture;
        return localizer;
    }

    private static IStringLocalizer? Create(string assemblyName, string dictionaryName)
    {
        // Plug-ins are loaded at run time, so the loaded assemblies are searched before loading by name.
        // Callers pass the full name (Assembly.FullName) or the short one.
        var assembly = AppDomain.CurrentDomain.GetAssemblies()
            .FirstOrDefault(a => string.Equals(a.FullName, assemblyName, StringComparison.OrdinalIgnoreCase)
                                 || string.Equals(a.GetName().Name, assemblyName, StringComparison.OrdinalIgnoreCase));
        try
        {
            assembly ??= Assembly.Load(assemblyName);
        }
        catch (Exception)
        {
            return null;
        }

        return new StringLocalizer(dictionaryName, assembly);
    }
}

/// <summary>
/// Raises a change of Version whenever the texts may have changed (culture switch, new resolver), so
/// every Loc binding reads its text again.
/// </summary>
public sealed class LocalizationNotifier : INotifyPropertyChanged
{
    public static LocalizationNotifier Instance { get; } = new();

    public int Version { get; private set; }

    public event PropertyChangedEventHandler? PropertyChanged;

    public void Refresh()
    {
        Version++;
        if (global::Avalonia.Threading.Dispatcher.UIThread.CheckAccess())
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Version)));
        }
        else
        {
            global::Avalonia.Threading.Dispatcher.UIThread.Post(() =>
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Version))));
        }
    }
}
