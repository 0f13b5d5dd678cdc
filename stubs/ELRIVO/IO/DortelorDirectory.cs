// Stand-in for ELRIVO.IO (outside base library): the program's folders.
using System.Reflection;

namespace ELRIVO.IO;

public static class DortelorDirectory
{
    public static string GetApplicationExeDirectory()
        => AppContext.BaseDirectory;

    /// <summary>The program's folder under the system temp folder, named after the entry assembly.</summary>
    public static string GetApplicationTempDirectory(bool create)
        => Ensure(Path.Combine(Path.GetTempPath(), Assembly.GetEntryAssembly()?.GetName().Name ?? "ELRIVO"), create);

    public static string GetApplicationLocalAppDataDirectory(string applicationName, bool create)
        => Ensure(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), applicationName), create);

    private static string Ensure(string path, bool create)
    {
        if (create)
            Directory.CreateDirectory(path);
        return path;
    }
}
