// Stand-in for ValleTra.AvaloniaUI.Testing.Automation: UI test identifiers that views attach to controls
// (Id for a control, Page for a view); Id is handed on to Avalonia's AutomationProperties.AutomationId.
using Avalonia;
using Avalonia.Automation;
using Avalonia.Controls;

namespace ValleTra.AvaloniaUI.Testing;

/// <summary>
/// Page fills AutomationId only while it is empty, so an Id set first keeps its AutomationId, and
/// an Id set later overwrites it.
/// </summary>
public sealed class Automation
{
    private Automation()
    {
    }

    public static readonly AttachedProperty<string?> IdProperty =
        AvaloniaProperty.RegisterAttached<Automation, Control, string?>("Id");

    public static readonly AttachedProperty<string?> PageProperty =
        AvaloniaProperty.RegisterAttached<Automation, Control, string?>("Page");

    static Automation()
    {
        IdProperty.Changed.AddClassHandler<Control>((c, e) =>
            AutomationProperties.SetAutomationId(c, e.NewValue as string));
        PageProperty.Changed.AddClassHandler<Control>((c, e) =>
        {
            if (string.IsNullOrEmpty(AutomationProperties.GetAutomationId(c)))
            {
                AutomationProperties.SetAutomationId(c, e.NewValue as string);
            }
        });
    }

    public static string? GetId(Control element) => element.GetValue(IdProperty);

    public static void SetId(Control element, string? value) => element.SetValue(IdProperty, value);

    public static string? GetPage(Control element) => element.GetValue(PageProperty);

    public static void SetPage(Control element, string? value) => element.SetValue(PageProperty, value);
}
