// Stand-in for ValleTra.Abstractions.Localization.IStringLocalizer (outside MVVM framework): the
// localizer the parts resolve texts through, with a switchable culture.
using System.Globalization;

namespace ValleTra.Abstractions.Localization;

public interface IStringLocalizer
{
    /// <summary>Culture the texts are looked up in; setting it switches the language.</summary>
    CultureInfo CurrentCulture { get; set; }

    /// <summary>Raised after CurrentCulture changed.</summary>
    event EventHandler? CultureChanged;

    /// <summary>The text for key, or the key itself when the resources have none.</summary>
    string this[string key] { get; }

    /// <summary>The text for key formatted with args.</summary>
    string this[string key, params object[] args] { get; }

    /// <summary>
    /// The text for key formatted with args; a key with no text is used as the format itself, so
    /// an already localized text can be passed.
    /// </summary>
    string Get(string key, params object[] args) => this[key, args];
}

