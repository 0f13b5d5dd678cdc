/*
 * Builds a dependency injection container for view model tests: the constructor registers logging,
 * options, a key-echoing localizer, input length limits, the real validator, a DispatchProxy fake
 * for each listed service, and the view models. Tests configure fakes through FakeOf and On, then
 * resolve with Get, which builds the provider on its first call, and then inspect the recorded
 * Calls.
 */
using System.Globalization;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Services.Attachments;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Plugins;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.Services.ThirdParty;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Core;
using ZALBERIO.ViewModels.ClientCertificate.Revocation;
using ZALBERIO.ViewModels.Request;
using ZALBERIO.ViewModels.Request.ApplicantData;
using ZALBERIO.ViewModels.Request.Payment;
using ZALBERIO.ViewModels.Request.Save;
using ZALBERIO.ViewModels.Settings.Print;
using ZALBERIO.ViewModels.Settings.ServerConnectionTest;

namespace ZALBERIO.ViewModels.Tests;

/// <summary>
/// The view models registered as the program registers them (transient, the process tree a
/// singleton), with the operator values validator of ZALBERIO.Core; the CA, the request store, the
/// plugins and the UI are recording fakes.
/// </summary>
internal sealed class TestHost
{
    private readonly ServiceCollection _services = new();
    /// <summary>
    /// Maps each service type to its proxy, so FakeOf returns the same instance the container hands
    /// to view models.
    /// </summary>
    private readonly Dictionary<Type, object> _fakes = new();
    private ServiceProvider? _provider;

    public TestHost()
    {
        _services.AddLogging().AddOptions();
        _services.AddSingleton<IStringLocalizer, KeyLocalizer>();
        _services.AddSingleton(TimeProvider.System);
        // The payment test's refused VAT number has 15 characters and its accepted one 10, against
        // the limit of 12 set below.
        _services.Configure<UserInputMaxLengthLimitOptions>(o =>
        {
            o.NameMax = o.SurnameMax = o.EmailMax = o.StreetMax = o.StreetNumberMax = o.CityMax = o.ZipCodeMax = o.CountryMax = 50;
            o.CompanyNameMax = o.CompanyCinNumberMax = o.CompanyVatNumberMax = 12;
            o.ChallengePasswordMax = 32;
        });
        _services.AddTransient<IOperatorEnteredValuesValidator, OperatorEnteredValuesValidator>();
        foreach (var type in new[] { typeof(ITalnevoDialogManager), typeof(IViewNavigator), typeof(IRequestService), typeof(DorteLorService),
                     typeof(IPluginService), typeof(ISystemUtilsService), typeof(IStringLocalizerFactory), typeof(IPrintingService),
                     typeof(ISicaConnector), typeof(IQicaConnector), typeof(IBicaConnector), typeof(IStorageConnector) })
        {
            // The type is known only at run time, so Fake<> is closed with MakeGenericType and its
            // static Create is invoked by reflection; registering the instance as a singleton
            // means every resolution shares it and its recorded calls.
            var fake = typeof(Fake<>).MakeGenericType(type).GetMethod("Create")!.Invoke(null, null)!;
            _fakes[type] = fake;
            _services.AddSingleton(type, fake);
        }

        _services.AddTransient<ApplicantDataViewModel>().AddTransient<PaymentViewModel>().AddTransient<SaveIssuedCertificateViewModel>()
            .AddTransient<SettingsPrintViewModel>().AddTransient<ServerConnectionTestViewModel>().AddTransient<CertificateRevocationViewModel>()
            .AddSingleton<RequestProcessTreeViewModel>();
        // IFileProvider is not in the list above, so FakeOf creates its fake here; each ReadFile
        // returns these bytes, which the applicant form test expects to see as the countries CZ,
        // SK and an empty entry.
        FakeOf<IFileProvider>().On("ReadFile", _ => "CZ\r\nSK\r\n"u8.ToArray());
    }

    public IServiceCollection Services => _services;

    /// <summary>
    /// The fake behind a service; handlers must be set before the first Get.
    /// </summary>
    public Fake<T> FakeOf<T>() where T : class
    {
        // A type faked after Get has built the provider is registered too late for that provider
        // to resolve it.
        if (!_fakes.TryGetValue(typeof(T), out var fake))
        {
            _fakes[typeof(T)] = fake = Fake<T>.Create();
            _services.AddSingleton(typeof(T), fake);
        }

        return (Fake<T>)fake;
    }

    /// <summary>
    /// The provider is built once and cached, so singletons stay shared across all Get calls on one
    /// TestHost.
    /// </summary>
    public T Get<T>() where T : notnull => (_provider ??= _services.BuildServiceProvider()).GetRequiredService<T>();
}

/// <summary>
/// Implements an interface by recording each call and answering from a handler, or with a default
/// (completed task, false, null).
/// </summary>
public class Fake<T> : DispatchProxy where T : class
{
    /// <summary>
    /// Keyed by name only: overloads share one handler, and a later On for the same name replaces
    /// the earlier handler.
    /// </summary>
    private readonly Dictionary<string, Func<object?[], object?>> _handlers = new();

    public List<(string Method, object?[] Args)> Calls { get; } = new();

    public static Fake<T> Create() => (Fake<T>)(object)Create<T, Fake<T>>();

    public T Object => (T)(object)this;

    public Fake<T> On(string method, Func<object?[], object?> handler)
    {
        _handlers[method] = handler;
        return this;
    }

    public IEnumerable<object?[]> CallsTo(string method) => Calls.Where(x => x.Method == method).Select(x => x.Args);

    protected override object? Invoke(MethodInfo? method, object?[]? args)
    {
        Calls.Add((method!.Name, args ?? []));
        if (_handlers.TryGetValue(method.Name, out var handler))
        {
            var result = handler(args ?? []);
            // A plain value returned for a Task<X> method is wrapped by a reflected
            // Task.FromResult<X>, so a RequestModel becomes Task<RequestModel>; a returned Task,
            // even a faulted one, passes through unchanged.
            return method.ReturnType.IsGenericType && method.ReturnType.GetGenericTypeDefinition() == typeof(Task<>) && result is not Task
                ? typeof(Task).GetMethod(nameof(Task.FromResult))!.MakeGenericMethod(method.ReturnType.GetGenericArguments()[0]).Invoke(null, [result])
                : result;
        }

        // Defaults: a completed Task, a Task<X> holding default(X), a value type's default (false
        // for bool), otherwise null.
        var type = method.ReturnType;
        if (type == typeof(Task))
            return Task.CompletedTask;
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
        {
            var inner = type.GetGenericArguments()[0];
            return typeof(Task).GetMethod(nameof(Task.FromResult))!.MakeGenericMethod(inner)
                .Invoke(null, [inner.IsValueType ? Activator.CreateInstance(inner) : null]);
        }

        return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
    }
}

/// <summary>
/// Answers every key with the key itself, so tests see which text was chosen.
/// </summary>
internal sealed class KeyLocalizer : IStringLocalizer
{
    public CultureInfo CurrentCulture { get; set; } = CultureInfo.InvariantCulture;
    /// <summary>
    /// Subscriptions are discarded, so the event never fires.
    /// </summary>
    public event EventHandler? CultureChanged { add { } remove { } }
    public string this[string key] => key;
    public string this[string key, params object[] args] => key;
}
