/*
 * Builds one connection-test row per server, pairing a name key with the async test that row runs.
 * The BICA and storage tests build a test-connection request that names the system, then send it
 * through that server's connector. InitConnectionServers must run before _servers is read, as its
 * MemberNotNull attribute tells the compiler.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using RAConnection.CA.Builders;

namespace ZALBERIO.ViewModels.Settings.ServerConnectionTest;

public partial class ServerConnectionTestViewModel
{
    /// <summary>
    /// One row per server, in the order of the design-time rows; every row starts Pending.
    /// </summary>
    [MemberNotNull(nameof(_servers))]
    private void InitConnectionServers()
    {
        _servers =
        [
            new("ServerConnectionTestViewModel_ServerName_SICA", TestSicaConnectionAsync),
            new("ServerConnectionTestViewModel_ServerName_QICA", TestQicaConnectionAsync),
            new("ServerConnectionTestViewModel_ServerName_BICA", TestBicaConnectionAsync),
            new("ServerConnectionTestViewModel_ServerName_MPSV", TestMpsvConnectionAsync),
            new("ServerConnectionTestViewModel_ServerName_Storage", TestStorageConnectionAsync)
        ];
    }

    private async Task TestBicaConnectionAsync()
    {
        var req = new TestConReqBuilder()
            .AddTestedSystem("BICA")
            .Build();

        // Nothing is caught here, so a failed test reaches the caller as an exception from this
        // task.
        await _bicaConnector.TestConAsync(req);
    }

    private async Task TestStorageConnectionAsync()
    {
        var req = new TestConReqBuilder()
            .AddTestedSystem("Storage")
            .Build();

        await _storageConnector.TestConAsync(req);
    }
}
