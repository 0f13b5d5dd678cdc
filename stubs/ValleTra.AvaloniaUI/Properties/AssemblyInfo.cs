// Stand-in for ValleTra.AvaloniaUI's XAML namespace mapping: views name ButtonEx without a prefix
// inside bindings ("(ButtonEx.IconWidth)"), so its namespace joins Avalonia's default XAML namespace.
using Avalonia.Metadata;

[assembly: XmlnsDefinition("https://github.com/avaloniaui", "ValleTra.AvaloniaUI.Controls.Button")]
