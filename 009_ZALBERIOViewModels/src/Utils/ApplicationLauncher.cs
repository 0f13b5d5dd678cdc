using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using ZALBERIO.Abstractions.Services.ThirdParty;

namespace ZALBERIO.ViewModels.Utils;

/// <summary>
/// Starts other applications for the operator. An MSI installation is found through the Windows
/// Installer registry keys, so on other systems no application counts as installed. A job child is
/// killed, with its own children, when this process exits.
/// </summary>
public class ApplicationLauncher : IApplicationLauncher
{
    private const string UPGRADE_CODES_KEY = @"SOFTWARE\Classes\Installer\UpgradeCodes\";
    private const string UNINSTALL_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";

    private readonly ILogger<ApplicationLauncher> _logger;

    public ApplicationLauncher(ILogger<ApplicationLauncher> logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Returns null when no product of the upgrade code has an install location.
    /// </summary>
    public Process StartInstalled(Guid upgradeCode, string exeName, string args)
    {
        var installLocation = FindInstallLocation(upgradeCode);
        if (installLocation is null)
        {
            _logger.LogWarning("No installed product found for upgrade code {UpgradeCode}", upgradeCode);
            return null!;
        }

        return Start(Path.Combine(installLocation, exeName), args);
    }

    public Process Start(string path, string args)
    {
        _logger.LogInformation("Starting {Path} {Args}", path, args);
        return Process.Start(new ProcessStartInfo(path, args) { UseShellExecute = false })!;
    }

    public Process StartAsJob(string path, string args)
    {
        var process = Start(path, args);
        AppDomain.CurrentDomain.ProcessExit += (_, _) =>
        {
            try
            {
                if (!process.HasExited)
                {
                    process.Kill(entireProcessTree: true);
                }
            }
            catch (InvalidOperationException)
            {
                // The process is gone already.
            }
        };
        return process;
    }

    /// <summary>
    /// Only a Windows process with a main window can be brought forward.
    /// </summary>
    public bool TryBringProcessToFront(Process process)
    {
        if (!OperatingSystem.IsWindows() || process.MainWindowHandle == IntPtr.Zero)
        {
            return false;
        }

        return SetForegroundWindow(process.MainWindowHandle);
    }

    public void BlockWindowUntilExit(Process child)
    {
        child.WaitForExit();
    }

    /// <summary>
    /// The Windows Installer keeps GUIDs "packed": the first three groups reversed, the other bytes
    /// with their two hex digits swapped. The upgrade code key lists the packed product codes; the
    /// product's uninstall key holds its install location.
    /// </summary>
    private static string? FindInstallLocation(Guid upgradeCode)
    {
        if (!OperatingSystem.IsWindows())
        {
            return null;
        }

        using var upgradeKey = Registry.LocalMachine.OpenSubKey(UPGRADE_CODES_KEY + Pack(upgradeCode));
        foreach (var packedProduct in upgradeKey?.GetValueNames() ?? [])
        {
            var productCode = Unpack(packedProduct);
            using var productKey = Registry.LocalMachine.OpenSubKey(UNINSTALL_KEY + productCode.ToString("B").ToUpperInvariant());
            if (productKey?.GetValue("InstallLocation") is string location && location.Length > 0)
            {
                return location;
            }
        }

        return null;
    }

    private static string Pack(Guid guid)
    {
        var n = guid.ToString("N").ToUpperInvariant();
        return Reverse(n[..8]) + Reverse(n[8..12]) + Reverse(n[12..16])
            + string.Concat(Enumerable.Range(0, 8).Select(i => Reverse(n.Substring(16 + 2 * i, 2))));
    }

    /// <summary>
    /// Packing is its own inverse.
    /// </summary>
    private static Guid Unpack(string packed) => Guid.ParseExact(Pack(Guid.ParseExact(packed, "N")), "N");

    private static string Reverse(string s) => new(s.Reverse().ToArray());

    [DllImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool SetForegroundWindow(IntPtr hWnd);
}
