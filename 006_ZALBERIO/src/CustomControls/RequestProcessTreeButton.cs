/*
 * A button for one entry of a request process tree, carrying its step name, its number, the
 * request step it stands for and status flags that styles can read. The :active pseudo class
 * follows IsActive and is kept in step by class handlers registered once in the static
 * constructor. RequestStep is a direct property stored in a field, while the others are styled
 * properties held by the property system.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using ZALBERIO.Abstractions.Models.Request;

namespace ZALBERIO.CustomControls;

[PseudoClasses(":active")]
public class RequestProcessTreeButton : Button
{
    static RequestProcessTreeButton()
    {
        // These handlers run on every change of the property on any instance, and both re-evaluate
        // the pseudo classes from current values.
        IsActiveProperty.Changed.AddClassHandler<RequestProcessTreeButton>((x,e) => x.UpdatePseudoClasses());
        IsCompletedProperty.Changed.AddClassHandler<RequestProcessTreeButton>((x,e) => x.UpdatePseudoClasses());
    }
    private RequestStep _RequestStep;

    private void UpdatePseudoClasses()
    {
        // Only IsActive is reflected as a pseudo class, so a change of IsCompleted just sets
        // :active again to its current value.
        PseudoClasses.Set(":active", IsActive);
    }

    public static readonly StyledProperty<string> StepNameProperty =
        AvaloniaProperty.Register<RequestProcessTreeButton, string>(nameof(StepName));



    public string StepName
    {
        get { return GetValue(StepNameProperty); }
        set { SetValue(StepNameProperty, value); }
    }



    public static readonly StyledProperty<string> StepNumberProperty =
        AvaloniaProperty.Register<RequestProcessTreeButton, string>(nameof(StepNumber));

    public string StepNumber
    {
        get { return GetValue(StepNumberProperty); }
        set { SetValue(StepNumberProperty, value); }
    }


    public static readonly StyledProperty<bool> IsActiveProperty =
        AvaloniaProperty.Register<RequestProcessTreeButton, bool>(nameof(IsActive));

    public bool IsActive
    {
        get { return GetValue(IsActiveProperty); }
        set { SetValue(IsActiveProperty, value); }
    }


    public static readonly StyledProperty<bool> IsCompletedProperty =
        AvaloniaProperty.Register<RequestProcessTreeButton, bool>(nameof(IsCompleted));

    public bool IsCompleted
    {
        get { return GetValue(IsCompletedProperty); }
        set { SetValue(IsCompletedProperty, value); }
    }


    public static readonly StyledProperty<bool> IsErrorProperty =
        AvaloniaProperty.Register<RequestProcessTreeButton, bool>(nameof(IsError));

    public bool IsError
    {
        get { return GetValue(IsErrorProperty); }
        set { SetValue(IsErrorProperty, value); }
    }

    public static readonly StyledProperty<bool> IsClickableProperty =
        AvaloniaProperty.Register<RequestProcessTreeButton, bool>(nameof(IsClickable));

    public bool IsClickable
    {
        get => GetValue(IsClickableProperty);
        set => SetValue(IsClickableProperty, value);
    }
    public static readonly DirectProperty<RequestProcessTreeButton, RequestStep> RequestStepProperty =
        AvaloniaProperty.RegisterDirect<RequestProcessTreeButton, RequestStep>(
            nameof(RequestStep), o => o.RequestStep, (o, v) => o.RequestStep = v);

         
    public  RequestStep RequestStep
    {
        get { return _RequestStep; }
        // SetAndRaise stores the value and raises the change notification only when it differs
        // from the current one.
        set { SetAndRaise(RequestStepProperty, ref _RequestStep, value); }
    }
}
