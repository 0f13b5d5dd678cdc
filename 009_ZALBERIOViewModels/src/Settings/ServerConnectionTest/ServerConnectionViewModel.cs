/*
 * Holds one row of the connection test list: a server-name resource key, an optional async test
 * delegate and the last known ConnectionStatus; NameResxKey and Status notify bindings when their
 * values change.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZALBERIO.ViewModels.Settings.ServerConnectionTest;

public class ServerConnectionViewModel : ObservableObject
{
    private string _nameResxKey;
    
    /// <summary>
    /// A public field, not a property, so reassigning it raises no change notification.
    /// </summary>
    public Func<Task>? TestFunction;
    private ConnectionStatus _status;
    /// <summary>
    /// When status is omitted, the row starts as Pending.
    /// </summary>
    public ServerConnectionViewModel(string nameResxKey, Func<Task>? testFunction, ConnectionStatus status = ConnectionStatus.Pending)
    {
        _nameResxKey = nameResxKey;
        TestFunction = testFunction;
        _status = status;
    }

    public string NameResxKey
    {
        get => _nameResxKey;
        set => SetProperty(ref _nameResxKey, value);
    }

    public ConnectionStatus Status
    {
        get => _status;
        set => SetProperty(ref _status, value);
    }
}
