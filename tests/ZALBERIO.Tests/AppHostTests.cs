using Microsoft.Extensions.DependencyInjection;
using ZALBERIO.Abstractions.Services.Request;

namespace ZALBERIO.Tests;

public class AppHostTests
{
    [Fact]
    public void AppBuildsItsHostWithEveryRegistrationConstructible()
    {
        // As Program.Main does: appsettings.json is read from beside the program.
        Environment.CurrentDirectory = AppContext.BaseDirectory;

        // App builds its host with ValidateOnBuild: a registration that cannot be constructed throws here.
        var app = new App();

        Assert.NotNull(app.AppHost.Services.GetRequiredService<IRequestService>());
    }
}
