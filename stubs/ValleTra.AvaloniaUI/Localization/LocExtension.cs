// Stand-in for ValleTra.AvaloniaUI.Localization.LocExtension ({loc:Loc ...}): a binding to the localized
// text of a key. The key and up to three format arguments may be constants or bindings; Prefix is put
// before the key. The text follows culture switches of the localizer
// (StringLocalizationResolver.Instance). The attached Assembly and Dictionary (inherited) make the
// texts of an element and its children come from another resource dictionary (plug-ins); ConvertCase
// turns the text of that element to upper or lower case.
using System.Globalization;
using Avalonia;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Markup.Xaml;
using ValleTra.AvaloniaUI.Localization.Internal;

namespace ValleTra.AvaloniaUI.Localization;

public enum LetterCase
{
    None,
    Upper,
    Lower,
}

public class LocExtension : MarkupExtension
{
    public static readonly AttachedProperty<string?> AssemblyProperty =
        AvaloniaProperty.RegisterAttached<LocExtension, AvaloniaObject, string?>("Assembly", inherits: true);

    public static readonly AttachedProperty<string?> DictionaryProperty =
        AvaloniaProperty.RegisterAttached<LocExtension, AvaloniaObject, string?>("Dictionary", inherits: true);

    public static readonly AttachedProperty<LetterCase> ConvertCaseProperty =
        AvaloniaProperty.RegisterAttached<LocExtension, AvaloniaObject, LetterCase>("ConvertCase");

    public LocExtension()
    {
    }

    public LocExtension(object key)
    {
        Key = key;
    }

    public LocExtension(object key, object arg0) : this(key)
    {
        Args = new[] { arg0 };
    }

    public LocExtension(object key, object arg0, object arg1) : this(key)
    {
        Args = new[] { arg0, arg1 };
    }

    public LocExtension(object key, object arg0, object arg1, object arg2) : this(key)
    {
        Args = new[] { arg0, arg1, arg2 };
    }

    /// <summary>The resource key: a string or a binding that gives it (any value is turned into text).</summary>
    public object? Key { get; set; }

    /// <summary>Format arguments: constants or bindings.</summary>
    public object?[] Args { get; set; } = Array.Empty<object?>();

    /// <summary>Put before the key, e.g. Prefix=KeyType_ with a bound enum value.</summary>
    public string? Prefix { get; set; }

    public static string? GetAssembly(AvaloniaObject element) => element.GetValue(AssemblyProperty);
    public static void SetAssembly(AvaloniaObject element, string? value) => element.SetValue(AssemblyProperty, value);

    public static string? GetDictionary(AvaloniaObject element) => element.GetValue(DictionaryProperty);
    public static void SetDictionary(AvaloniaObject element, string? value) => element.SetValue(DictionaryProperty, value);

    public static LetterCase GetConvertCase(AvaloniaObject element) => element.GetValue(ConvertCaseProperty);
    public static void SetConvertCase(AvaloniaObject element, LetterCase value) => element.SetValue(ConvertCaseProperty, value);

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        var target = (serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget)?.TargetObject as AvaloniaObject;

        // Slots of the multi binding: key, arguments, assembly, dictionary, case, version. Constants
        // stay here and only bindings go into the multi binding.
        var parts = new List<object?> { Key };
        parts.AddRange(Args);
        var multi = new MultiBinding();
        var slots = new List<int>();
        for (var i = 0; i < parts.Count; i++)
        {
            if (parts[i] is IBinding binding)
            {
                slots.Add(i);
                multi.Bindings.Add(binding);
            }
        }

        var hasTarget = target is not null;
        if (target is not null)
        {
            multi.Bindings.Add(target.GetObservable(AssemblyProperty).ToBinding());
            multi.Bindings.Add(target.GetObservable(DictionaryProperty).ToBinding());
            multi.Bindings.Add(target.GetObservable(ConvertCaseProperty).ToBinding());
        }

        multi.Bindings.Add(new Binding(nameof(LocalizationNotifier.Version)) { Source = LocalizationNotifier.Instance });

        var prefix = Prefix;
        multi.Converter = new FuncMultiValueConverter<object?, string?>(values =>
        {
            var list = values.Select(v => v == AvaloniaProperty.UnsetValue || v is BindingNotification ? null : v).ToList();
            var current = new List<object?>(parts);
            for (var i = 0; i < slots.Count; i++)
            {
                current[slots[i]] = list[i];
            }

            var rest = list.Skip(slots.Count).ToList();
            string? assembly = hasTarget ? rest[0] as string : null;
            string? dictionary = hasTarget ? rest[1] as string : null;
            var letterCase = hasTarget && rest[2] is LetterCase c ? c : LetterCase.None;
            return Translate(current[0], current.Skip(1).ToArray(), prefix, assembly, dictionary, letterCase);
        });

        return multi;
    }

    /// <summary>The text for the key (with prefix) formatted with args, from the dictionary named or the main one.</summary>
    public static string? Translate(object? key, object?[] args, string? prefix, string? assembly, string? dictionary, LetterCase letterCase)
    {
        if (key is null)
        {
            return null;
        }

        var fullKey = prefix + Convert.ToString(key, CultureInfo.InvariantCulture);
        var localizer = StringLocalizationResolver.Instance?.Get(assembly, dictionary);
        string text;
        if (localizer is null)
        {
            text = fullKey;
        }
        else
        {
            text = args.Length > 0 ? localizer[fullKey, args!] : localizer[fullKey];
        }

        return letterCase switch
        {
            LetterCase.Upper => text.ToUpper(localizer?.CurrentCulture ?? CultureInfo.CurrentCulture),
            LetterCase.Lower => text.ToLower(localizer?.CurrentCulture ?? CultureInfo.CurrentCulture),
            _ => text,
        };
    }
}

/// <summary>The short name the views also use for the extension and its attached properties (loc:Loc.Assembly).</summary>
public class Loc : LocExtension
{
    public static new readonly AttachedProperty<string?> AssemblyProperty = LocExtension.AssemblyProperty;
    public static new readonly AttachedProperty<string?> DictionaryProperty = LocExtension.DictionaryProperty;
    public static new readonly AttachedProperty<LetterCase> ConvertCaseProperty = LocExtension.ConvertCaseProperty;

    public static new string? GetAssembly(AvaloniaObject element) => element.GetValue(AssemblyProperty);
    public static new void SetAssembly(AvaloniaObject element, string? value) => element.SetValue(AssemblyProperty, value);

    public static new string? GetDictionary(AvaloniaObject element) => element.GetValue(DictionaryProperty);
    public static new void SetDictionary(AvaloniaObject element, string? value) => element.SetValue(DictionaryProperty, value);

    public static new LetterCase GetConvertCase(AvaloniaObject element) => element.GetValue(ConvertCaseProperty);
    public static new void SetConvertCase(AvaloniaObject element, LetterCase value) => element.SetValue(ConvertCaseProperty, value);

    public Loc()
    {
    }

    public Loc(object key) : base(key)
    {
    }

    public Loc(object key, object arg0) : base(key, arg0)
    {
    }

    public Loc(object key, object arg0, object arg1) : base(key, arg0, arg1)
    {
    }

    public Loc(object key, object arg0, object arg1, object arg2) : base(key, arg0, arg1, arg2)
    {
    }
}
