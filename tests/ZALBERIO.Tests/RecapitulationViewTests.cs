using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Microsoft.Extensions.DependencyInjection;
using ZALBERIO.ViewModels.Request.Recapitulation;
using ZALBERIO.Views.Request.Recapitulation;

[assembly: AvaloniaTestApplication(typeof(ZALBERIO.Tests.RecapitulationViewTests))]

namespace ZALBERIO.Tests;

/// <summary>The recapitulation view as the program builds it for its route, in the program's App on a headless platform.</summary>
public class RecapitulationViewTests
{
    public static AppBuilder BuildAvaloniaApp()
    {
        Environment.CurrentDirectory = AppContext.BaseDirectory; // as Program.Main: appsettings.json beside the program
        return AppBuilder.Configure<App>().UseHeadless(new AvaloniaHeadlessPlatformOptions());
    }

    [AvaloniaFact]
    public void Recapitulation_view_loads_with_its_view_model_in_a_window()
    {
        var view = ((App)Application.Current!).AppHost.Services.GetRequiredService<RecapitulationView>();
        new Window { Content = view }.Show();

        Assert.IsType<RecapitulationViewModel>(view.DataContext);
    }
}
