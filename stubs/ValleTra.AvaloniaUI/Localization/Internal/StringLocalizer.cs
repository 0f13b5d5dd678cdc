// Stand-in for ValleTra.AvaloniaUI.Localization.Internal.StringLocalizer: the localizer over one .resx
// dictionary (ResourceManager) of an assembly, with a switchable culture.
using System.Globalization;
using System.Reflection;
using System.Resources;
using ValleTra.Abstractions.Localization;

namespace ValleTra.AvaloniaUI.Localization.Internal;

public class StringLocalizer : IStringLocalizer
{
    private readonly ResourceManager _resourceManager;
    private CultureInfo _currentCulture = CultureInfo.CurrentUICulture;

    /// <param name="dictionaryName">Full name of the resource dictionary, e.g. "ZALBERIO.Resx.Strings".</param>
    /// <param name="assembly">Assembly that holds the dictionary.</param>
    public StringLocalizer(string dictionaryName, Assembly assembly)
    {
        DictionaryName = dictionaryName;
        Assembly = assembly;
        _resourceManager = new ResourceManager(dictionaryName, assembly);
    }

    public string DictionaryName { get; }

    public Assembly Assembly { get; }

    public event EventHandler? CultureChanged;

    public CultureInfo CurrentCulture
    {
        get => _currentCulture;
        set
        {
            if (Equals(_currentCulture, value))
            {
                return;
            }

            _currentCulture = value;
            CultureChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public string this[string key] => Find(key) ?? key;

    public string this[string key, params object[] args]
    {
        get
        {
            var format = Find(key) ?? key;
            return args is { Length: > 0 } ? string.Format(CurrentCulture, format, args) : format;
        }
    }

    /// <summary>The text for key in the current culture, or null when the dictionary has none.</summary>
    public string? Find(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return null;
        }

        try
        {
            return _resourceManager.GetString(key, CurrentCulture);
        }
        catch (MissingManifestResourceException)
        {
            return null;
        }
    }
}
