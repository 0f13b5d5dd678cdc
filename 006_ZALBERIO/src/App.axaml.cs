using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Services.Database;
using ZALBERIO.Core;
using ZALBERIO.Extensions;
using ZALBERIO.Infrastructure;
using ZALBERIO.Models.Factories;
using ZALBERIO.Resx;
using ZALBERIO.Views;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using NLog;
using NLog.Extensions.Logging;
using Microsoft.Extensions.Caching.Memory;

namespace ZALBERIO;

public class App : Application
{
	public App()
	{
		AppHost = Host.CreateDefaultBuilder()
			.ConfigureAppConfiguration(x =>
			{
				// In the designer the default sources are kept and none of the layers below are
				// loaded.
				if (Design.IsDesignMode)
				{
					return;
				}

				// Drop the host's default sources so only the layers below apply; each later
				// source overrides keys from earlier ones.
				x.Sources.Clear();
				x.AddJsonFile("appsettings.json")
					.AddDynamicConfiguration()
					.AddUserSettings()
					.AddGlobalSettings()
					.AddDebugSettings();

				// Development overrides are added last, so they win over every other layer. They
				// load only when DOTNET_ENVIRONMENT is exactly "Development".
				if (Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT") == AppEnvironment.Development.ToString())
				{
					x.AddJsonFile($"appsettings.{AppEnvironment.Development.ToString()}.json", optional: true, reloadOnChange: true);
				}
			})
			.ConfigureLogging((context, logBuilder) =>
			{
				LogManager.Configuration = new NLogLoggingConfiguration(context.Configuration.GetSection("NLog"));
				// Exposes AppOptions:Environment to NLog layouts as the Environment variable.
				LogManager.Configuration.Variables["Environment"] = context.Configuration.GetValue<AppEnvironment>("AppOptions:Environment").ToString();

				logBuilder.ClearProviders()
					.AddNLog(new NLogProviderOptions { RemoveLoggerFactoryFilter = false })
					.AddDebug()
					.SetMinimumLevel(Microsoft.Extensions.Logging.LogLevel.Debug);
			})
			.ConfigureServices((builder, services) =>
			{
				// The devices are folders: the smart card store (a folder a reader, a subfolder a card), the
				// printer's output and the scanners (a folder a scanner).
				var devices = builder.Configuration.GetSection("Devices");
				DalneVo.CardStore.Root = System.IO.Path.GetFullPath(devices["SoftwareCardStore"] ?? DalneVo.CardStore.Root);
				System.Drawing.Printing.PrinterSettings.OutputFolder = System.IO.Path.GetFullPath(devices["PrintOutputFolder"] ?? System.Drawing.Printing.PrinterSettings.OutputFolder);
				WIA.DeviceManager.Root = System.IO.Path.GetFullPath(devices["ScannerStore"] ?? WIA.DeviceManager.Root);
				// The CA servers' folders that the Urls name relatively are beside the program too, as absolute
				// paths: SicaConnector reads the SICA URL as an absolute Uri.
				foreach (var url in builder.Configuration.GetSection("AppOptions:Urls").GetChildren().SelectMany(x => x.GetChildren()))
					if (url.Value is { Length: > 0 } value && !Uri.IsWellFormedUriString(value, UriKind.Absolute))
						url.Value = System.IO.Path.GetFullPath(value);

				services.AddHttpClient() //Фабрика клиентов для запросов
					.AddNavigation()
					.AddCustomizedDialogs() //Кастомные диалоги сообщений
					.AddStringLocalizer(typeof(Strings).FullName!, typeof(Strings).Assembly) //Локализация
					.AddStringLocalizerFactory<StringLocalizerFactory>() //Кастомная фабрика Localizer
					.AddScreens() //Страницы
					.AddViews() //Построение страниц
					.AddUiStateContainers() //Все UiStateContainers
					.AddConfigurations(builder.Configuration.GetValue<AppEnvironment>("AppOptions:Environment")) //Конфигурации для страниц
					.AddInfrastructure(builder.Configuration.GetValue<AppEnvironment>("AppOptions:Environment").ToString()) //Сервисы слоя Infrastructure
					.AddPlugins("Plugins") //Плагины
					.AddServices() //Сервисы слоя Services
					.AddRequestParsing() //Синтаксические анализаторы файлов запросов
					.AddICAPKI2() //Методы ICAPKI2
					.AddCoreServices(); //Сервисы слоя Core
			})
			.UseDefaultServiceProvider(x =>
			{
				// Build throws if any registered service cannot be constructed, rather than
				// failing on first resolve.
				x.ValidateOnBuild = true;
			})
			.Build();

		// Subscribed after Build so AppHost is set. A non-Exception ExceptionObject is logged with
		// a null exception.
		AppDomain.CurrentDomain.UnhandledException += (_, args) =>
		{
			AppHost.Services.GetRequiredService<ILogger<App>>().LogCritical(args.ExceptionObject as Exception, "Unhandled exception");
		};
	}

	public IHost AppHost { get; set; }

	public override void Initialize()
	{
		AvaloniaXamlLoader.Load(this);
	}

	public override async void OnFrameworkInitializationCompleted()
	{
		if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
		{
			await AppHost.StartAsync();
			var mainWindow = AppHost.Services.GetRequiredService<MainWindow>();
			try
			{
				await AppHost.Services.GetRequiredService<IDatabaseService>().TryMigrateDatabaseAsync();
			}
			catch (Exception e)
			{
				// MainWindow reports it once loaded and exits.
				mainWindow.DatabaseMigrationException = e;
			}

			AppHost.InitializeUserSettingsConfiguration().InitializeGlobalSettingsConfiguration().UseExceptionLocalizer();
			desktop.MainWindow = mainWindow;
			mainWindow.Show();
		}

		base.OnFrameworkInitializationCompleted();
	}
}
