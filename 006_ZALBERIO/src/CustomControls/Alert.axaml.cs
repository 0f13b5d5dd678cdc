/*
 * Declares a content control that stores an icon geometry, an icon-visibility flag and an alert
 * type as styled properties for its template and styles to read. It holds no logic of its own, so
 * each getter and setter only reads or writes Avalonia's property store.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Media;
using ZALBERIO.CustomControls.Alerts;
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZALBERIO.CustomControls;

public class Alert : ContentControl
{
    /// <summary>
    /// Non-inheriting with a null default, so an alert shows no geometry until one is set on it
    /// directly rather than on a parent.
    /// </summary>
    public static readonly StyledProperty<Geometry> IconPathProperty =
       AvaloniaProperty.Register<Alert, Geometry>(
           name: nameof(IconPath),
           defaultValue: default(Geometry),
           inherits: false,
           defaultBindingMode: Avalonia.Data.BindingMode.OneWay);

    public Geometry IconPath
    {
        get { return GetValue(IconPathProperty); }
        set { SetValue(IconPathProperty, value); }
    }

    public static readonly StyledProperty<bool> IsIconVisibleProperty =
       AvaloniaProperty.Register<Alert, bool>(
           name: nameof(IsIconVisible),
           defaultValue: false,
           inherits: false,
           defaultBindingMode: Avalonia.Data.BindingMode.OneWay);

    public bool IsIconVisible
    {
        get { return GetValue(IsIconVisibleProperty); }
        set { SetValue(IsIconVisibleProperty, value); }
    }

    /// <summary>
    /// An alert whose type is never set or bound reports AlertType.Info.
    /// </summary>
    public static readonly StyledProperty<AlertType> TypeProperty =
        AvaloniaProperty.Register<Alert, AlertType>(
            name: nameof(Type),
            defaultValue: AlertType.Info,
            inherits: false,
            defaultBindingMode: Avalonia.Data.BindingMode.OneWay);

    public AlertType Type
    {
        get => GetValue(TypeProperty);
        set => SetValue(TypeProperty, value);
    }
}
