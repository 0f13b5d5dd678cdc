/*
 * Extension methods on IServiceCollection that register the core services in groups, each
 * returning the same collection so startup code can chain the calls. The plugin group binds two
 * options types from configuration and adds three singletons. Request parsing and the protocol
 * service are transient. The core group adds the HttpClient factory, a singleton device provider
 * and a transient certificate generator.
 */
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.NewCertGenerator;
using ZALBERIO.Abstractions.Services.Plugins;
using ZALBERIO.Abstractions.Services.Request;
using Microsoft.Extensions.DependencyInjection;
using ZALBERIO.Core.Services.NewCertGenerator;
using ZALBERIO.Core.Services.CA;
using ZALBERIO.Core.Services.Plugins;
using ZALBERIO.Core.Services.Request;
using ZALBERIO.Core.Services.Request.Parsers;
using Microsoft.Extensions.Configuration;


namespace ZALBERIO.Core;

public static class DIExtensions
{
    /// <summary>
    /// Registers an IStringLocalizerFactory implementation for given class.
    /// </summary>
    public static IServiceCollection AddStringLocalizerFactory<T>(this IServiceCollection services)
    {
        // T is registered as a singleton through the non-generic overload, so nothing at compile
        // time checks that T implements IStringLocalizerFactory.
        return services.AddSingleton(typeof(IStringLocalizerFactory), typeof(T));
    }

    public static IServiceCollection AddPlugins(this IServiceCollection services, string pluginsConfigurationSectionPath)
    {
        services
            .AddOptions<PluginsOptions>()
            .BindConfiguration(pluginsConfigurationSectionPath);
        
        // This section name is fixed, and BindNonPublicProperties lets the binder fill properties
        // whose setters are not public.
        services.AddOptions<RenewCertificateFromRaInPluginsOptions>()
            .BindConfiguration("RenewCertificateFromRaInPlugins", x => x.BindNonPublicProperties = true);

        // Singletons, so each of the three is created once and shared by every consumer for the
        // provider's lifetime.
        services
        .AddSingleton<IPluginRepository, PluginRepository>()
        .AddSingleton<IPluginManager, PluginManager>()
        .AddSingleton<IPluginService, PluginService>();

        return services;
    }

    public static IServiceCollection AddRequestParsing(this IServiceCollection services)
    {
        // Transient: each resolve builds fresh parser instances.
        services
        .AddTransient<IRequestParsingService, RequestParsingService>()
        .AddTransient<IXmlRequestParser, XmlRequestParser>()
        .AddTransient<IPlainRequestParser, PlainRequestParser>()
        .AddTransient<IPKCS10Parser, PKCS10Parser>();

        return services;
    }
    
    public static IServiceCollection AddProtocolService(this IServiceCollection services)
    {
        services
        .AddTransient<IProtocolService, ProtocolService>();

        return services;
    }

    public static IServiceCollection AddCoreServices(this IServiceCollection services)
    {
        // The connectors and the plug-in services take a plain HttpClient, made by the factory.
        services.AddHttpClient();
        // Each resolve of HttpClient asks the factory for a new unnamed client, while the factory
        // reuses its pooled handlers.
        services.AddTransient(x => x.GetRequiredService<IHttpClientFactory>().CreateClient());
        services.AddSingleton<IQscdDeviceProvider, QscdDeviceProvider>();
        services.AddTransient<INewCertGeneratorService, NewCertGeneratorService>();
        return services;
    }
}
