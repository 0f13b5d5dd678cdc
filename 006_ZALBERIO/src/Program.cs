using Avalonia;
using Avalonia.Logging;
using System;

namespace ZALBERIO;

class Program
{
    // Initialization code. Don't use any Avalonia, third-party APIs or any
    // SynchronizationContext-reliant code before AppMain is called: things aren't initialized
    // yet and stuff might break.
    [STAThread]
    public static void Main(string[] args)
    {
        // appsettings.json and the folders it names relatively are beside the program.
        Environment.CurrentDirectory = AppContext.BaseDirectory;
        // Blocks until the desktop lifetime ends.
        var app = BuildAvaloniaApp()
                    .StartWithClassicDesktopLifetime(args);
	}

    // Avalonia configuration, don't remove; also used by visual designer.
    public static AppBuilder BuildAvaloniaApp()
    {
        // Avalonia's own log messages go to Trace, and only at Warning or above.
        var builder = AppBuilder.Configure<App>()
            .UsePlatformDetect()
            .WithInterFont()
            .LogToTrace(LogEventLevel.Warning);

		return builder;
    }
}
