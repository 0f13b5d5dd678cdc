/*
 * A clickable templated tile with a title, a description, content alignment and a command, acting
 * like a button without deriving from one. A pointer press sets the :pressed pseudo class and a
 * flag. The release runs the command only if that flag is set and the pointer is still over the
 * tile, then clears both. SetPressed keeps the pseudo class and the flag in step.
 */
using System.Linq;
using System.Windows.Input;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.LogicalTree;
using Avalonia.VisualTree;

namespace ZALBERIO.CustomControls;

public class Tile: TemplatedControl
{
    public static readonly StyledProperty<string> TextProperty =
        AvaloniaProperty.Register<Tile, string>(nameof(Text));

    public string Text
    {
        get { return GetValue(TextProperty); }
        set { SetValue(TextProperty, value); }
    }
    
    public static readonly StyledProperty<string> DescriptionTextProperty =
        AvaloniaProperty.Register<Tile, string>(nameof(DescriptionText));

    public string DescriptionText
    {
        get { return GetValue(DescriptionTextProperty); }
        set { SetValue(DescriptionTextProperty, value); }
    }
    
    public static readonly StyledProperty<HorizontalAlignment> HorizontalContentAlignmentProperty =
        AvaloniaProperty.Register<Tile, HorizontalAlignment>(nameof(HorizontalContentAlignment));

    public HorizontalAlignment HorizontalContentAlignment
    {
        get { return GetValue(HorizontalContentAlignmentProperty); }
        set { SetValue(HorizontalContentAlignmentProperty, value); }
    }

    public static readonly StyledProperty<VerticalAlignment> VerticalContentAlignmentProperty =
        AvaloniaProperty.Register<Tile, VerticalAlignment>(nameof(VerticalContentAlignment));

    public VerticalAlignment VerticalContentAlignment
    {
        get => GetValue(VerticalContentAlignmentProperty);
        set => SetValue(VerticalContentAlignmentProperty, value);
    }
    
    public static readonly StyledProperty<ICommand?> CommandProperty =
        AvaloniaProperty.Register<Tile, ICommand?>(nameof(Command));
    
    public static readonly StyledProperty<object?> CommandParameterProperty =
        AvaloniaProperty.Register<Tile, object?>(nameof(CommandParameter));
    
    public ICommand? Command
    {
        get => GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object? CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    protected override void OnAttachedToLogicalTree(LogicalTreeAttachmentEventArgs args)
    {
        base.OnAttachedToLogicalTree(args);
    }
    /// <summary>
    /// True between a press on this tile and the next release, so a release whose press began
    /// elsewhere runs nothing.
    /// </summary>
    private bool _pointerPressedFlag;

    protected override void OnPointerPressed(PointerPressedEventArgs e)
    {
        SetPressed(true);
    }

    protected override void OnPointerReleased(PointerReleasedEventArgs e)
    {
        // The hit test at the release point must find the tile itself or one of its visual
        // descendants, so moving off the tile before releasing cancels the click.
        if (_pointerPressedFlag &&
            this.GetVisualsAt(e.GetPosition(this)).Any(c => this == c || this.IsVisualAncestorOf(c)))
        {
            // With no command bound, a release only clears the pressed state.
            Command?.Execute(CommandParameter);
        }

        // Cleared on every release, whether or not the command ran.
        SetPressed(false);
    }
    private void SetPressed(bool pressed)
    {
        PseudoClasses.Set(":pressed", pressed);
        _pointerPressedFlag = pressed;
    }
}
