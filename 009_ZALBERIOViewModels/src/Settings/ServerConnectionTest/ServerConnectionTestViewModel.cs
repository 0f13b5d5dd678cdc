/*
 * Runs connectivity checks against a list of servers and exposes each server's result for binding.
 * Each row in Servers holds a name resource key, an async test delegate and a status.
 * TestConnectionsAsync walks that shared collection, awaits each delegate in turn, and records
 * Available or Unavailable depending on whether the delegate threw. A pass starts either through
 * TestConnectionsCommand or by awaiting InitAsync. Each private Test...ConnectionAsync method
 * builds a request with TestConReqBuilder and passes it to a connector, and it succeeds when that
 * call completes without throwing.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ZALBERIO.Abstractions.Services.CA;
using ValleTra.Abstractions.Localization;
using Microsoft.Extensions.Logging;
using System.Windows.Input;
using RAConnection.CA.Builders;
using RAConnection.CA.TestCon;
using ZALBERIO.Core;

namespace ZALBERIO.ViewModels.Settings.ServerConnectionTest;

public partial class ServerConnectionTestViewModel : ObservableObject
{
    private readonly ILogger<ServerConnectionTestViewModel> _logger;
    private readonly ISicaConnector _sicaConnector;
    private readonly IQicaConnector _qicaConnector;
    private readonly IBicaConnector _bicaConnector;
    private readonly IStorageConnector _storageConnector;
    private ObservableCollection<ServerConnectionViewModel> _servers;

    /// <summary>
    /// Design-time constructor: fills Servers with fixed sample rows in mixed states and no test
    /// delegates, and leaves the connectors, logger and command unassigned.
    /// </summary>
    public ServerConnectionTestViewModel() //DesignTime
    {
        _servers =
        [
            new("ServerConnectionTestViewModel_ServerName_SICA", null, ConnectionStatus.Available),
            new("ServerConnectionTestViewModel_ServerName_QICA", null, ConnectionStatus.Available),
            new("ServerConnectionTestViewModel_ServerName_BICA", null, ConnectionStatus.Unavailable),
            new("ServerConnectionTestViewModel_ServerName_MPSV", null, ConnectionStatus.Available),
            new("ServerConnectionTestViewModel_ServerName_Storage", null, ConnectionStatus.Pending)
        ];
    }

    public ServerConnectionTestViewModel(
        ILogger<ServerConnectionTestViewModel> logger,
        ISicaConnector sicaConnector,
        IQicaConnector qicaConnector,
        IBicaConnector bicaConnector,
        IStorageConnector storageConnector)
    {
        _logger = logger;
        _qicaConnector = qicaConnector;
        _sicaConnector = sicaConnector;
        _bicaConnector = bicaConnector;
        _storageConnector = storageConnector;

        // Assigning TestConnectionsCommand here satisfies the MemberNotNull contract on
        // InitCommands before the constructor returns.
        InitCommands();
        InitConnectionServers();
    }

    public ObservableCollection<ServerConnectionViewModel> Servers
    {
        get => _servers;
        // Raises PropertyChanged only when a different collection instance is assigned; additions
        // and removals inside the collection are reported by ObservableCollection itself.
        set => SetProperty(ref _servers, value);
    }

    public ICommand TestConnectionsCommand { get; set; } = null!;

    [MemberNotNull(nameof(TestConnectionsCommand))]
    private void InitCommands()
    {
        // With default options, AsyncRelayCommand reports it cannot execute while a previous run
        // is still in progress.
        TestConnectionsCommand = new AsyncRelayCommand(TestConnectionsAsync);
    }

    private async Task TestConnectionsAsync()
    {
        // Every row is set to Pending before any test starts, so all servers show as pending at
        // once rather than only the one being checked.
        foreach (var server in _servers)
        {
            server.Status = ConnectionStatus.Pending;
        }

        // Servers are tested one after another, not in parallel, so a slow server delays the
        // results of the rows after it; a failure on one row does not stop the loop.
        foreach (var server in _servers)
        {
            try
            {
                _logger.LogInformation("Testing server {serverName}", server.NameResxKey);

                // Success means the delegate completed without an exception; a null TestFunction
                // throws NullReferenceException here, which is caught and marks the row
                // Unavailable.
                await server.TestFunction!.Invoke();
                server.Status = ConnectionStatus.Available;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error while testing server {serverName}", server.NameResxKey);
                server.Status = ConnectionStatus.Unavailable;
            }
        }
    }

    /// <summary>
    /// Runs one full pass and, unlike the command, lets the caller await its completion.
    /// </summary>
    public async Task InitAsync()
    {
        await TestConnectionsAsync();
    }


    /// <summary>
    /// Any exception from TestConAsync propagates to the caller; it is not caught here.
    /// </summary>
    private async Task TestSicaConnectionAsync()
    {
        var req = new TestConReqBuilder()
            .AddTestedSystem("CA-DB")
            .Build();

        await _sicaConnector.TestConAsync(req);
    }

    private async Task TestQicaConnectionAsync()
    {
        var req = new TestConReqBuilder()
            .AddTestedSystem("CA-DB")
            .Build();

        await _qicaConnector.TestConAsync(req);
    }

    /// <summary>
    /// nameof yields the literal "MPSV", so renaming that enum member changes the tested-system
    /// name sent in the request.
    /// </summary>
    private async Task TestMpsvConnectionAsync()
    {
        var req = new TestConReqBuilder()
        .AddTestedSystem(nameof(MessageNode.MPSV))
        .Build();

        await _qicaConnector.TestConAsync(req);
    }

}
