/*
 * Extends Button with an icon whose normal, hover, pressed and disabled images are resolved from
 * application resources by a naming convention. Setting IconResourceName triggers a class-wide
 * change handler that binds the four image properties to dynamic resources derived from that name.
 * This lets the template swap images per state and pick up later resource changes.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Reactive;
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZALBERIO.CustomControls;

public class IconButton : Button
{
    #region Property Definitions

    [NotNull]
    public static readonly StyledProperty<string>? IconResourceNameProperty = AvaloniaProperty.Register<IconButton, string>(
        "IconResourceName");

    [NotNull]
    public static readonly StyledProperty<IImage>? IconSourceProperty = AvaloniaProperty.Register<IconButton, IImage>(
        "IconSource");

    [NotNull]
    public static readonly StyledProperty<IImage>? IconSourceHoverProperty = AvaloniaProperty.Register<IconButton, IImage>(
        "IconSourceHover");

    [NotNull]
    public static readonly StyledProperty<IImage>? IconSourcePressedProperty = AvaloniaProperty.Register<IconButton, IImage>(
        "IconSourcePressed");

    [NotNull]
    public static readonly StyledProperty<IImage>? IconSourceDisabledProperty = AvaloniaProperty.Register<IconButton, IImage>(
        "IconSourceDisabled");

    /// <summary>
    /// Reuses Image's registered Stretch property via AddOwner, so it shares that property's
    /// default and can be styled like an Image's Stretch.
    /// </summary>
    [NotNull]
    public static readonly StyledProperty<Stretch> StretchProperty = Image.StretchProperty.AddOwner<IconButton>();

    #endregion

    static IconButton()
    {
        // One subscription in the static constructor serves every IconButton; the handler receives
        // changes from all instances and uses the sender to find the button to update.
        IconResourceNameProperty.Changed.Subscribe(new AnonymousObserver<AvaloniaPropertyChangedEventArgs<string>>(x =>
        {
            var iconButton = x.Sender as IconButton;
            if (iconButton == null)
                return;

            var resourceName = x.NewValue.Value;
            // For a name such as "Play" the keys become "Play", "Play.Hover", "Play.Pressed" and
            // "Play.Disabled". Each binding replaces any value set earlier on that image property.
            iconButton[!IconSourceProperty] = new DynamicResourceExtension(resourceName);
            iconButton[!IconSourceHoverProperty] = new DynamicResourceExtension(resourceName + ".Hover");
            iconButton[!IconSourcePressedProperty] = new DynamicResourceExtension(resourceName + ".Pressed");
            iconButton[!IconSourceDisabledProperty] = new DynamicResourceExtension(resourceName + ".Disabled");
        }));
    }

    /// <summary>
    /// Set this instead of the four image properties when all state images follow the naming
    /// convention; setting it again rebinds all four to the new keys.
    /// </summary>
    public string IconResourceName
    {
        get => GetValue(IconResourceNameProperty);
        set => SetValue(IconResourceNameProperty, value);
    }

    public IImage IconSource
    {
        get => GetValue(IconSourceProperty);
        set => SetValue(IconSourceProperty, value);
    }

    public IImage IconSourceHover
    {
        get => GetValue(IconSourceHoverProperty);
        set => SetValue(IconSourceHoverProperty, value);
    }

    public IImage IconSourcePressed
    {
        get => GetValue(IconSourcePressedProperty);
        set => SetValue(IconSourcePressedProperty, value);
    }

    public IImage IconSourceDisabled
    {
        get => GetValue(IconSourceDisabledProperty);
        set => SetValue(IconSourceDisabledProperty, value);
    }

    /// <summary>
    /// Gets or sets a value controlling how the image will be stretched.
    /// </summary>
    public Stretch Stretch
    {
        get => GetValue(StretchProperty);
        set => SetValue(StretchProperty, value);
    }
}
