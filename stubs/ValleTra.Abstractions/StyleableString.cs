// Stand-in for ValleTra.Abstractions.StyleableString (outside MVVM framework): one run of dialog
// text with a font weight; dialogs render an array of them as one message.
namespace ValleTra.Abstractions;

public sealed class StyleableString
{
    public enum FontWeight
    {
        Normal,
        SemiBold,
        Bold,
    }

    public StyleableString(string text, FontWeight weight = FontWeight.Normal)
    {
        Text = text ?? "";
        Weight = weight;
    }

    public string Text { get; }

    public FontWeight Weight { get; }

    public static implicit operator StyleableString(string text) => new(text);

    public static implicit operator StyleableString((string Text, FontWeight Weight) value) => new(value.Text, value.Weight);

    public override string ToString() => Text;
}
