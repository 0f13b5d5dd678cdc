// Stand-in for ValleTra.AvaloniaUI's dialog host: one dialog shown over the whole window (in its overlay
// layer), the window dimmed behind it and the dialog content centred in a frame. Dialogs opened while
// another is shown stack on top of it.
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.VisualTree;

namespace ValleTra.AvaloniaUI.Dialogs;

public class DialogOverlay : Panel
{
    private OverlayLayer? _layer;

    public DialogOverlay(object content)
    {
        Frame = new Border
        {
            Classes = { "dialog-frame" },
            Child = content as Control ?? new ContentControl { Content = content },
        };
        Children.Add(Frame);
        // Clicks and wheel beside the frame must not reach the window behind.
        PointerPressed += (_, e) => e.Handled = true;
    }

    public Border Frame { get; }

    public bool IsShown => _layer is not null;

    /// <summary>Puts the overlay into the window's overlay layer, sized to the whole layer.</summary>
    public void Show(Visual window)
    {
        _layer = OverlayLayer.GetOverlayLayer(window)
                 ?? throw new InvalidOperationException("The window has no overlay layer to show a dialog in.");
        Resize();
        _layer.PropertyChanged += Layer_PropertyChanged;
        _layer.Children.Add(this);
        FocusFirst();
    }

    public void Hide()
    {
        if (_layer is null)
        {
            return;
        }

        _layer.PropertyChanged -= Layer_PropertyChanged;
        _layer.Children.Remove(this);
        _layer = null;
    }

    private void Layer_PropertyChanged(object? sender, AvaloniaPropertyChangedEventArgs e)
    {
        if (e.Property == BoundsProperty)
        {
            Resize();
        }
    }

    private void Resize()
    {
        if (_layer is null)
        {
            return;
        }

        var size = _layer.Bounds.Size;
        if (size.Width <= 0 && _layer.GetVisualRoot() is TopLevel topLevel)
        {
            size = topLevel.ClientSize;
        }

        Width = size.Width;
        Height = size.Height;
    }

    private void FocusFirst()
    {
        Avalonia.Threading.Dispatcher.UIThread.Post(() =>
        {
            var first = this.GetVisualDescendants().OfType<InputElement>()
                .FirstOrDefault(x => x.Focusable && x.IsEffectivelyEnabled && x.IsEffectivelyVisible && x is not Border);
            first?.Focus();
        });
    }
}
