/*
 * Loads the plug-ins the build installed into the program's plugins folder through the program's
 * own plug-in registration. It checks they sort into RA-in and RA-out plug-ins with localized
 * button text, and that a manifest with an altered assembly hash makes loading fail.
 * CreatePluginService is shared with the download tests. It registers every constructor dependency
 * of the plug-ins as a proxy that throws on any call, so plug-ins can be built and listed but none
 * of their actions can run.
 */
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using ValleTra.Abstractions.Dialogs;
using ValleTra.AvaloniaUI.Localization.Internal;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.NewCertGenerator;
using ZALBERIO.Abstractions.Services.Plugins;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.Services.SmartCards;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Core;
using ZALBERIO.Core.Services.Plugins;
using ZALBERIO.Core.Services.Request;

namespace ZALBERIO.Plugins.Tests;

public class PluginLoadingTests
{
    /// <summary>The program's plugins folder the plug-in builds install into.</summary>
    internal static readonly string InstalledPlugins = typeof(PluginLoadingTests).Assembly
        .GetCustomAttributes<AssemblyMetadataAttribute>().Single(x => x.Key == "PluginsDir").Value!;

    [Fact]
    public async Task LoadsTheInstalledPluginsAsRaInAndRaOutPlugins()
    {
        var service = CreatePluginService(InstalledPlugins);

        await service.LoadPluginsAsync();

        // Containment, not equality, so further installed plug-ins don't break the test.
        var raIn = service.RaInPlugins.Select(x => x.Id).ToList();
        Assert.Contains("CreateRequestCommonPlugin", raIn);
        Assert.Contains("TORTARIOCreateQualifiedRequestPlugin", raIn);
        Assert.Contains("OperatorCertificateRenewalPlugin", raIn);
        Assert.Contains("SelectRequestFromCardPlugin", raIn);
        Assert.Contains("GetRequestFromCaPlugin", raIn);
        Assert.Contains("SelectRequestFromFilePlugin", raIn);
        Assert.Contains("CreateMandateRequestCommonPlugin", raIn);
        Assert.Contains("SaveCertificateToCardPlugin", service.RaOutPlugins.Select(x => x.Id));
        // Each plug-in's button text comes from its own resources, as the views look it up.
        Assert.All(service.RaInPlugins.Concat<RaPlugin>(service.RaOutPlugins), p =>
            Assert.NotEqual(p.UiActionResxKey, new StringLocalizer(p.ResxDictionaryName, p.GetType().Assembly)[p.UiActionResxKey]));
    }

    [Fact]
    public async Task RefusesAPluginWhoseManifestHashDoesNotMatchItsAssembly()
    {
        // A random temp folder holding one copy of the plug-in, so the installed files are never
        // changed.
        var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        var plugin = Directory.CreateDirectory(Path.Combine(dir, "SaveCertificateCommonPlugin")).FullName;
        foreach (var file in Directory.GetFiles(Directory.GetDirectories(InstalledPlugins, "SaveCertificateCommonPlugin.*").Single()))
        {
            File.Copy(file, Path.Combine(plugin, Path.GetFileName(file)));
        }

        var manifest = Path.Combine(plugin, "manifest.json");
        var json = File.ReadAllText(manifest);
        // Splitting on quotes gives the JSON tokens: after "assemblyHash" comes the ": "
        // separator, then the value, so ElementAt(2) is the hash string.
        var hash = json.Split('"').SkipWhile(x => x != "assemblyHash").ElementAt(2);
        // The same number of '0' characters keeps the manifest well-formed while the hash no
        // longer matches the assembly.
        File.WriteAllText(manifest, json.Replace(hash, new string('0', hash.Length)));
        var service = CreatePluginService(dir);

        await Assert.ThrowsAsync<PluginAssemblyHashMismatchException>(service.LoadPluginsAsync);
        // The refused plug-in is not kept as an RA-out plug-in.
        Assert.Empty(service.RaOutPlugins);
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// The program's plug-in services (DIExtensions.AddPlugins) over the given folder; the services
    /// the plug-ins take in their constructors are empty stand-ins.
    /// </summary>
    internal static IPluginService CreatePluginService(string pluginDirectory, string? requiredPluginsUrl = null)
    {
        // LoadUnlistedPlugins lets folders that no list names load. Silent handling off makes load
        // errors throw, which the hash test relies on. The required-plugins URL may be null.
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["Plugins:PluginDirectory"] = pluginDirectory,
            ["Plugins:LoadUnlistedPlugins"] = "true",
            ["Plugins:RequiredPluginsUrl"] = requiredPluginsUrl,
            ["Plugins:SilentExceptionHandlingWhenLoadingPlugins"] = "false",
        }).Build();
        var services = new ServiceCollection()
            .AddSingleton<IConfiguration>(configuration)
            .AddLogging()
            .AddSingleton(new HttpClient())
            .AddSingleton<IStringLocalizerFactory, LocalizerFactory>();
        foreach (var type in new[]
                 {
                     typeof(INewCertGeneratorService), typeof(IFileProvider), typeof(ITalnevoDialogManager), typeof(IDialogManager),
                     typeof(ICertificateRequestCreationFacade), typeof(ISmartCardProvider), typeof(IAuthenticationStateProvider),
                     typeof(ISmartCardRequestingService), typeof(DorteLorService), typeof(IRequestParsingService),
                     typeof(ICertificateService), typeof(IAuthService), typeof(IViewNavigator),
                 })
        {
            // Each type resolves to a DispatchProxy that implements it and throws
            // NotSupportedException on every call.
            services.AddSingleton(type, _ => DispatchProxy.Create(type, typeof(EmptyService)));
        }

        // Registers the plug-in services from the "Plugins" configuration section, as the program
        // does.
        return services.AddPlugins("Plugins").BuildServiceProvider().GetRequiredService<IPluginService>();
    }

    private sealed class LocalizerFactory : IStringLocalizerFactory
    {
        /// <summary>
        /// One localizer per dictionary name and assembly, so each plug-in reads its own resources.
        /// </summary>
        public ValleTra.Abstractions.Localization.IStringLocalizer Create(string dictionaryName, Assembly assembly) => new StringLocalizer(dictionaryName, assembly);
    }

    public class EmptyService : DispatchProxy
    {
        /// <summary>
        /// DispatchProxy.Create needs this type to be non-sealed with a parameterless constructor.
        /// </summary>
        protected override object? Invoke(MethodInfo? targetMethod, object?[]? args) => throw new NotSupportedException();
    }
}
