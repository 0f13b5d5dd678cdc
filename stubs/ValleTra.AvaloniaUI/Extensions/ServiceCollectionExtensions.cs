// Stand-in for ValleTra.AvaloniaUI's container registrations: views with their view models (and their
// routes for the navigators), the main window, the dialog manager and the string localizer.
using System.Reflection;
using Avalonia.Controls;
using Microsoft.Extensions.DependencyInjection.Extensions;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using ValleTra.AvaloniaUI.Dialogs;
using ValleTra.AvaloniaUI.Localization.Internal;
using ValleTra.AvaloniaUI.Services.Navigation;

namespace Microsoft.Extensions.DependencyInjection;

public static class ValleTraAvaloniaServiceCollectionExtensions
{
    /// <summary>
    /// Registers the view and its view model as transient (a new pair for every navigation) and records
    /// the view for the navigators' route templates.
    /// </summary>
    public static IServiceCollection AddView<TView, TViewModel>(this IServiceCollection services)
        where TView : Control
        where TViewModel : class
    {
        services.AddTransient<TView>();
        services.TryAddTransient<TViewModel>();
        services.AddSingleton(new ViewRegistration(typeof(TView), typeof(TViewModel)));
        return services;
    }

    /// <summary>Registers the main window and its view model, one each for the application.</summary>
    public static IServiceCollection AddMainWindow<TWindow, TViewModel>(this IServiceCollection services)
        where TWindow : Window
        where TViewModel : class
    {
        return services
            .AddSingleton<TWindow>()
            .AddSingleton<TViewModel>();
    }

    /// <summary>Registers the framework's dialog manager as IDialogManager.</summary>
    public static IServiceCollection AddDialogs(this IServiceCollection services)
    {
        services.AddOptions<DialogManagerOptions>();
        services.TryAddSingleton<IDialogManager, DialogManager>();
        return services;
    }

    /// <summary>
    /// Registers the localizer over the given resource dictionary as IStringLocalizer; when it is
    /// created it also becomes the source of the Loc markup extension's texts.
    /// </summary>
    public static IServiceCollection AddStringLocalizer(this IServiceCollection services, string dictionaryName, Assembly assembly)
    {
        return services.AddSingleton<IStringLocalizer>(_ =>
        {
            var localizer = new StringLocalizer(dictionaryName, assembly);
            StringLocalizationResolver.Instance = new StringLocalizationResolver(localizer);
            return localizer;
        });
    }
}
