// Stand-in for WIA.DeviceManager (Windows Image Acquisition): the devices are scanners kept as
// folders: each subfolder of Root is one scanner, named after the folder.
namespace WIA;

public class DeviceManager
{
    public const string EnvironmentVariable = "WIA_SCANNER_STORE";

    private static string? _root;

    /// <summary>The scanner folder: set by the program, else the environment variable, else LocalApplicationData/ScannerStore.</summary>
    public static string Root
    {
        get => _root ??= Environment.GetEnvironmentVariable(EnvironmentVariable) is { Length: > 0 } path
            ? path
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ScannerStore");
        set => _root = value;
    }

    /// <summary>The scanners found now, in name order; 1-based like every WIA collection.</summary>
    public DeviceInfos DeviceInfos
        => new(Directory.Exists(Root)
            ? Directory.GetDirectories(Root).Select(Path.GetFileName).Order(StringComparer.Ordinal).Select(x => new DeviceInfo(x!)).ToList()
            : []);
}

public class DeviceInfos(IReadOnlyList<DeviceInfo> items) : WiaCollection<DeviceInfo>(items);

/// <summary>A 1-based read-only list, as the WIA collections are.</summary>
public class WiaCollection<T>(IReadOnlyList<T> items) : IEnumerable<T>
{
    public int Count => items.Count;

    public T this[int index] => items[index - 1];

    public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}

public enum WiaDeviceType
{
    UnspecifiedDeviceType = 0,
    ScannerDeviceType = 1,
}
