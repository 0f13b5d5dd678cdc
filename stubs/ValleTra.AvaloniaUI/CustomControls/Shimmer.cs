// Stand-in for ValleTra.AvaloniaUI.CustomControls.Shimmer: a loading placeholder that sweeps a light band
// over a grey surface while IsShimmering is set; the content is drawn above it.
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;

namespace ValleTra.AvaloniaUI.CustomControls;

public class Shimmer : ContentControl
{
    public static readonly StyledProperty<bool> IsShimmeringProperty =
        AvaloniaProperty.Register<Shimmer, bool>(nameof(IsShimmering), true);

    /// <summary>How long one sweep of the band takes.</summary>
    public static readonly StyledProperty<TimeSpan> DurationProperty =
        AvaloniaProperty.Register<Shimmer, TimeSpan>(nameof(Duration), TimeSpan.FromSeconds(1));

    /// <summary>Pause after each sweep.</summary>
    public static readonly StyledProperty<TimeSpan> DelayBetweenIterationsProperty =
        AvaloniaProperty.Register<Shimmer, TimeSpan>(nameof(DelayBetweenIterations), TimeSpan.Zero);

    private static readonly IBrush SurfaceBrush = new SolidColorBrush(Color.FromRgb(0xE6, 0xE8, 0xEC));
    private readonly DispatcherTimer _timer;
    private DateTime _started = DateTime.UtcNow;

    public Shimmer()
    {
        _timer = new DispatcherTimer(TimeSpan.FromMilliseconds(40), DispatcherPriority.Render, (_, _) => InvalidateVisual());
    }

    public bool IsShimmering
    {
        get => GetValue(IsShimmeringProperty);
        set => SetValue(IsShimmeringProperty, value);
    }

    public TimeSpan Duration
    {
        get => GetValue(DurationProperty);
        set => SetValue(DurationProperty, value);
    }

    public TimeSpan DelayBetweenIterations
    {
        get => GetValue(DelayBetweenIterationsProperty);
        set => SetValue(DelayBetweenIterationsProperty, value);
    }

    protected override void OnAttachedToVisualTree(VisualTreeAttachmentEventArgs e)
    {
        base.OnAttachedToVisualTree(e);
        UpdateTimer();
    }

    protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
    {
        base.OnDetachedFromVisualTree(e);
        _timer.Stop();
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);
        if (change.Property == IsShimmeringProperty || change.Property == IsVisibleProperty)
        {
            UpdateTimer();
            InvalidateVisual();
        }
    }

    private void UpdateTimer()
    {
        if (IsShimmering && IsVisible && this.IsAttachedToVisualTree())
        {
            _started = DateTime.UtcNow;
            _timer.Start();
        }
        else
        {
            _timer.Stop();
        }
    }

    public override void Render(DrawingContext context)
    {
        base.Render(context);
        if (!IsShimmering)
        {
            return;
        }

        var rect = new Rect(Bounds.Size);
        var corner = CornerRadius.TopLeft;
        context.DrawRectangle(SurfaceBrush, null, rect, corner, corner);

        var cycle = Duration + DelayBetweenIterations;
        if (Duration <= TimeSpan.Zero || cycle <= TimeSpan.Zero)
        {
            return;
        }

        var elapsed = (DateTime.UtcNow - _started).TotalMilliseconds % cycle.TotalMilliseconds;
        if (elapsed > Duration.TotalMilliseconds)
        {
            return;
        }

        // The band runs from just left of the control to just right of it.
        var progress = elapsed / Duration.TotalMilliseconds;
        var bandWidth = Math.Max(40, rect.Width / 3);
        var x = -bandWidth + progress * (rect.Width + bandWidth);
        var band = new LinearGradientBrush
        {
            StartPoint = new RelativePoint(0, 0.5, RelativeUnit.Relative),
            EndPoint = new RelativePoint(1, 0.5, RelativeUnit.Relative),
            GradientStops =
            {
                new GradientStop(Color.FromArgb(0, 255, 255, 255), 0),
                new GradientStop(Color.FromArgb(160, 255, 255, 255), 0.5),
                new GradientStop(Color.FromArgb(0, 255, 255, 255), 1),
            },
        };
        using (context.PushClip(new RoundedRect(rect, corner)))
        {
            context.DrawRectangle(band, null, new Rect(x, 0, bandWidth, rect.Height));
        }
    }
}
