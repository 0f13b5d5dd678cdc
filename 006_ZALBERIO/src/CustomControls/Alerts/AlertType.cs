namespace ZALBERIO.CustomControls.Alerts;

/// <summary>
/// Severity of an Alert.
/// </summary>
public enum AlertType
{
    Info,
    Warning,
    Error,
}
