namespace ZALBERIO.ViewModels.Settings.ServerConnectionTest;

/// <summary>
/// Result of one server's connection test; Pending while the test has not finished.
/// </summary>
public enum ConnectionStatus
{
    Pending,
    Available,
    Unavailable,
}
