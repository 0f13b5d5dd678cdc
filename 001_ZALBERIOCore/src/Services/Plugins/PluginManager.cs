/*
 * Loads plugin assemblies at run time and keeps the plugin instances they yield in two lists, one
 * per plugin base class. Each assembly is loaded into its own PluginAssemblyLoadContext, whose
 * resolver finds the plugin's dependencies next to its file. LoadPluginAssembly gets the file from
 * the repository and scans the assembly for concrete public plugin types. It builds each one
 * through the service provider and adds it to the matching list. The RaInPlugins and RaOutPlugins
 * properties expose those same lists, so callers see every plugin loaded so far.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Services.Plugins;
using Microsoft.Extensions.Options;
using System.Runtime.Loader;

namespace ZALBERIO.Core.Services.Plugins;

internal sealed class PluginManager : IPluginManager
{
    private readonly ILogger<PluginManager> _logger;
    private readonly IServiceProvider _serviceProvider;
    private readonly IPluginRepository _pluginRepository;

    private readonly List<RaInPlugin> _rainPlugins;
    private readonly List<RaOutPlugin> _raoutPlugins;

    public PluginManager(
        ILogger<PluginManager> logger,
        IServiceProvider serviceProvider,
        IPluginRepository pluginRepository)
    {
        _logger = logger;
        _serviceProvider = serviceProvider;
        _pluginRepository = pluginRepository;
        _rainPlugins = [];
        _raoutPlugins = [];
    }

    /// <summary>
    /// Returns the backing list itself rather than a copy, so plugins added by later
    /// LoadPluginAssembly calls show through a reference taken earlier.
    /// </summary>
    public List<RaInPlugin> RaInPlugins => _rainPlugins;

    public List<RaOutPlugin> RaOutPlugins => _raoutPlugins;

    /// <summary>
    /// Isolated load context built around one plugin file, so dependencies are resolved relative to
    /// that file and not to the host application.
    /// </summary>
    private sealed class PluginAssemblyLoadContext : AssemblyLoadContext
    {
        private readonly AssemblyDependencyResolver _dependencyResolver;

        public PluginAssemblyLoadContext(string pluginPath)
        {
            _dependencyResolver = new AssemblyDependencyResolver(pluginPath);
        }

        /// <summary>
        /// Asks the resolver, which was built from the plugin path, for a file matching the
        /// requested name and loads it into this context when one is found.
        /// </summary>
        protected override System.Reflection.Assembly? Load(System.Reflection.AssemblyName assemblyName)
        {
            string? assemblyPath = _dependencyResolver.ResolveAssemblyToPath(assemblyName);
            if (assemblyPath != null)
            {
                return LoadFromAssemblyPath(assemblyPath);
            }

            // Returning null lets the runtime fall back to the default context for any assembly
            // the resolver cannot place.
            return null;
        }
    }

    /// <summary>
    /// Loads plugin
    /// </summary>
    public void LoadPluginAssembly(RaAssemblyPluginManifest manifest)
    {
        _logger.LogInformation("Loading plugin from assembly {PluginAssemblyLocation}", manifest.AssemblyLocation);
        var asmFile = _pluginRepository.GetPluginAssembly(manifest);
        try
        {
            // A fresh context is created on every call, so loading two manifests gives two
            // separate contexts.
            PluginAssemblyLoadContext plcontext = new(asmFile.FullName);
            // The assembly name is the file name without its extension, e.g.
            // "/plugins/Foo/Foo.dll" gives "Foo", which the context's Load override resolves back
            // to the plugin file.
            var assembly = plcontext.LoadFromAssemblyName(new System.Reflection.AssemblyName(Path.GetFileNameWithoutExtension(asmFile.FullName)));
            // Only public, non-interface, non-abstract, non-generic types that derive from one of
            // the two plugin base classes are kept, because only these can be created and stored.
            var pluginTypes = assembly.GetTypes().Where(x => x.IsPublic && !x.IsInterface && !x.IsAbstract && !x.IsGenericType && (
                x.IsAssignableTo(typeof(RaOutPlugin)) ||
                x.IsAssignableTo(typeof(RaInPlugin))));
            foreach (var type in pluginTypes)
            {
                _logger.LogDebug("Creating instance of plugin type {Type}", type);
                // ActivatorUtilities fills constructor parameters from the service provider, so a
                // plugin constructor may ask for any registered service.
                var plugin = ActivatorUtilities.CreateInstance(_serviceProvider, type);
                _logger.LogDebug("Plugin instance created");
                // The RaIn check comes first, so a type that is assignable to both base classes is
                // stored only as a RaInPlugin.
                if (plugin is RaInPlugin rainPlugin)
                {
                    _logger.LogDebug("Plugin {Name} has type {Type} that is a RaInPlugin with Id {PluginId}", manifest.AssemblyName, type, rainPlugin.Id);
                    _rainPlugins.Add(rainPlugin);
                    continue;
                }
                if (plugin is RaOutPlugin raoutPlugin)
                {
                    _logger.LogDebug("Plugin {Name} has type {Type} that is a RaOutPlugin with Id {PluginId}", manifest.AssemblyName, type, raoutPlugin.Id);
                    _raoutPlugins.Add(raoutPlugin);
                    continue;
                }
                _logger.LogError("Plugin {Name} does not export a valid type that inherits one of the plugin base classes!", manifest.AssemblyLocation);
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error loading plugin from {PluginAssemblyLocation}", manifest.AssemblyLocation);
            // The error is logged and then rethrown, and plugins created before the failure stay
            // in the lists.
            throw;
        }
    }
}
