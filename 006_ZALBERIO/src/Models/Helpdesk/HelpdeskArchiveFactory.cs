/*
 * Collects diagnostic data into a temporary folder and packs it into one ZIP archive in a
 * destination folder, AES-encrypting it when the options ask for that. TryCreateAsync drives the
 * run: each dump step (certificate stores, stored requests, plugins, configuration, authentication
 * state, current request view model, log files) writes one file into the temp folder through a
 * wrapper that records exceptions instead of stopping, so later steps still run. Only after all
 * dumps does CreateArchive zip the folder, name the archive via GetZipName and encrypt it in
 * place, and then the temp folder is deleted. The helper methods also return their strings or
 * streams on their own, and GetFilesAsHtml builds an application-file listing with SHA-512
 * checksums.
 */
using Avalonia;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.Plugins;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.Services.Utils;
using ZALBERIO.ViewModels.Request;
using ValleTra.Abstractions.Localization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Data;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using ELRIVO.Cryptography;
using ELRIVO.IO;
using System.Buffers;
using System.Diagnostics;

namespace ZALBERIO.Models.Helpdesk;

/// <summary>
/// Builds the helpdesk diagnostic archive; all dependencies are injected and held read-only, and
/// the only mutable state during a run lives in locals of TryCreateAsync.
/// </summary>
public class HelpdeskArchiveFactory : IHelpdeskArchiveFactory
{
	private readonly ILogger<HelpdeskArchiveFactory> _logger;
	private readonly LogFileNameResolver m_LogFileNameResolver;
	private readonly IFileProvider _fileProvider;
	private readonly IOptionsMonitor<HelpdeskOptions> _hdOptions;
	private readonly IConfiguration _configuration;
	private readonly IPluginService _pluginService;
	private readonly IStringLocalizerFactory _stringLocalizerFactory;
	private readonly IRequestService _requestService;
	private readonly TimeProvider _timeProvider;
	private readonly IAuthenticationStateProvider _authenticationStateProvider;
	private readonly RequestProcessTreeViewModel _requestProcessTreeViewModel;

	/// <summary>Symetrický klíč pro šifrování diagnostického ZIP archivu.</summary>
	private static readonly byte[] _encryptKey = new byte[32];

	public HelpdeskArchiveFactory(
		ILogger<HelpdeskArchiveFactory> logger,
		LogFileNameResolver logFileNameResolver,
		IFileProvider fileProvider,
		IOptionsMonitor<HelpdeskOptions> hdOptions,
		IConfiguration configuration,
		IPluginService pluginService,
		IStringLocalizerFactory stringLocalizerFactory,
		IRequestService requestService,
		TimeProvider timeProvider,
		IAuthenticationStateProvider authenticationStateProvider,
		RequestProcessTreeViewModel requestProcessTreeViewModel)
	{
		_logger = logger;
		m_LogFileNameResolver = logFileNameResolver;
		_fileProvider = fileProvider;
		_hdOptions = hdOptions;
		_configuration = configuration;
		_pluginService = pluginService;
		_stringLocalizerFactory = stringLocalizerFactory;
		_requestService = requestService;
		_timeProvider = timeProvider;
		_authenticationStateProvider = authenticationStateProvider;
		_requestProcessTreeViewModel = requestProcessTreeViewModel;
	}

	/// <summary>
	/// Returns true only when no step threw; a false result can still leave a partial or even
	/// complete archive in dstDir, because failures are only gathered and logged once at the end.
	/// </summary>
	public async Task<bool> TryCreateAsync(string dstDir)
	{
		_logger.LogInformation("Creating diagnostic archive to folder: {Destination}", dstDir);

		// Every dump writes into this folder and CreateArchive zips exactly its contents, so
		// anything placed here ends up in the archive.
		string temp = _fileProvider.GetTempDirectoryName();
		// The local functions Wrap and WrapAsync capture this list, so it must exist before the
		// first dump runs.
		var exs = new List<Exception>();

		// Vytvoření archivovatelného adresáře do temporary složky

		void ReStreamFile(Stream src, string dst)
		{
			using FileStream fs = File.Create(dst);
			using Stream @is = src;
			// Copies src into a new file at dst in chunks from the shared pool; the using on src
			// disposes the source stream, so callers hand over ownership, and a Stream.Null source
			// yields an empty file.
			var sharedBuffer = ArrayPool<byte>.Shared.Rent(4096);
			try
			{
				Array.Clear(sharedBuffer);
				int bytesRead = 0;
				// Read returns 0 only at end of stream, and each pass writes just the bytes read,
				// e.g. a 10000-byte log goes out as 4096 + 4096 + 1808.
				while ((bytesRead = @is.Read(sharedBuffer, 0, sharedBuffer.Length)) != 0)
				{
					fs.Write(sharedBuffer.AsSpan(0, bytesRead));
				}
			}
			finally
			{
				// Returning in finally keeps the pooled buffer from being lost when a read or
				// write throws.
				ArrayPool<byte>.Shared.Return(sharedBuffer);
			}
		}

		_logger.LogInformation("Dumping X509Sore.My to HTML");

		// Each dump is independent: a failure here goes into exs and the next dump still runs.
		await WrapAsync(async () =>
			await File.WriteAllTextAsync(Path.Combine(temp, "X509StoreMyAsHtml.html"), X509StoreMyAsHtml())
		);

		_logger.LogInformation("Dumping X509Sore.Ca to HTML");

		await WrapAsync(async () =>
			await File.WriteAllTextAsync(Path.Combine(temp, "X509StoreCaAsHtml.html"), X509StoreCaAsHtml())
		);

		_logger.LogInformation("Dumping Requests to JSON");

		await WrapAsync(async () =>
			await File.WriteAllTextAsync(Path.Combine(temp, "Requests.json"), await GetRequestsAsJsonAsync())
		);

		_logger.LogInformation("Dumping Plugins to HTML");

		await WrapAsync(async () =>
			await File.WriteAllTextAsync(Path.Combine(temp, "Plugins.html"), PluginsAsHtml())
		);

		_logger.LogInformation("Dumping Configuration to txt");

		await WrapAsync(async () =>
			await File.WriteAllTextAsync(Path.Combine(temp, "Configuration.txt"), SerializeConfiguration())
		);

		_logger.LogInformation("Dumping AuthenticationState to JSON");

		await WrapAsync(async () =>
			await File.WriteAllTextAsync(Path.Combine(temp, "AuthenticationState.json"), GetAuthenticationStateJson())
		);

		_logger.LogInformation("Dumping RequestScreenViewModel to JSON");

		await WrapAsync(async () =>
			await File.WriteAllTextAsync(Path.Combine(temp, "RequestScreenViewModel.json"),
				GetRequestScreenViewModelJson())
		);

		_logger.LogInformation("Copying ZALBERIO.log");

		// Both log copies share one Wrap, so if copying the main log throws, the .0 log is not
		// copied.
		Wrap(() =>
		{
			ReStreamFile(
				GetLogStream(),
				Path.Combine(temp, "ZALBERIO.log"));
			ReStreamFile(
				GetLog0Stream(),
				Path.Combine(temp, "ZALBERIO.0.log"));
		});
		// Zipping must follow all dumps because it captures the temp folder as it is at this
		// moment.
		Wrap(() => CreateArchive(temp, dstDir));

		// Runs even when zipping failed, so the temp folder is removed either way; a deletion
		// error counts as a failure too.
		Wrap(() => Directory.Delete(temp, true));

		if (exs.Count > 0)
		{
			// Bundles every collected failure into one exception so a single critical log entry
			// carries them all.
			var ex = new AggregateException(exs);
			_logger.LogCritical(ex, "Error occured while creating diagnostic archive");
			return false;
		}

		return true;

		// Awaiting inside the try means both synchronous throws and faulted tasks end up in exs.
		async Task WrapAsync(Func<Task> task)
		{
			try
			{
				await task.Invoke();
			}
			catch (Exception e)
			{
				exs.Add(e);
			}
		}

		void Wrap(Action action)
		{
			try
			{
				action.Invoke();
			}
			catch (Exception e)
			{
				exs.Add(e);
			}
		}
	}

	/// <summary>
	/// Builds the archive file name: with an authenticated user the RA code from configuration is
	/// inserted, giving ZALBERIO.Diagnostic.RA&lt;code&gt;.HH_mm_ss_dd_MM_yyyy.zip, otherwise
	/// ZALBERIO.Diagnostic.HH_mm_ss_dd_MM_yyyy.zip; the extension becomes enc when EncryptArchive
	/// is set.
	/// </summary>
	public string GetZipName()
	{
		var intro = "";
		var authState = _authenticationStateProvider.GetAuthenticationState();
		if (authState is { IsAuthenticated: true })
		{
			intro = ".RA" + _configuration["Ra:CodeRa"];
		}

		string outputZip =
			$"ZALBERIO.Diagnostic{intro}.{_timeProvider.GetLocalNow():HH_mm_ss_dd_MM_yyyy}.{(_hdOptions.CurrentValue.EncryptArchive ? "enc" : "zip")}";

		return outputZip;
	}

	private string CreateArchive(string src, string dst)
	{
		// GetZipName reads the clock again here, so the file name reflects when zipping starts.
		string outputFile = Path.Combine(dst, GetZipName());
		// Vytvoření zip archivu s obsahem temp složky

		System.IO.Compression.ZipFile.CreateFromDirectory(src, outputFile, System.IO.Compression.CompressionLevel.SmallestSize, false);

		// Encryption runs on the finished ZIP and rewrites the same path, so the .enc file holds
		// the encrypted ZIP bytes and no plain copy stays beside it.
		if (_hdOptions.CurrentValue.EncryptArchive)
		{
			EncryptZip(outputFile);
		}

		return outputFile;

		// Reads the whole archive into memory, encrypts it with AES in CBC mode with PKCS7 padding
		// through EncryptDecrypt.AesEncrypt using the class key, and overwrites the file, so
		// memory use grows with archive size.
		void EncryptZip(string file)
		{
			using Aes aes = Aes.Create();
			// Ponechán prázdný inicializační vektor
			aes.IV = new byte[16];
			aes.Mode = CipherMode.CBC;
			aes.Key = _encryptKey;
			aes.Padding = PaddingMode.PKCS7;
			byte[] fileData = File.ReadAllBytes(file);
			fileData = EncryptDecrypt.AesEncrypt(aes, fileData);
			File.WriteAllBytes(file, fileData);
		}
	}

	public string GetAuthenticationStateJson()
	{
		var authenticationState = _authenticationStateProvider.GetAuthenticationState();
		return authenticationState.ToJson();
	}

	public string GetRequestScreenViewModelJson()
	{
		// The lookups below expect the serialized names currentRequest, attachments, id, file,
		// data and signedData, so they depend on the naming produced by DefaultJsonOptions.
		var jsonNode = JsonSerializer.SerializeToNode(_requestProcessTreeViewModel, JsonExtensions.DefaultJsonOptions);
		var jsonObject = jsonNode?.AsObject();
		// Falls back to an empty JSON object when the view model does not serialize to an object.
		if (jsonNode is null || jsonObject is null)
		{
			return "{}";
		}

		var requestVm = _requestProcessTreeViewModel.CurrentRequest;

		if (requestVm is not null)
		{
			if (requestVm.Attachments.Count > 0)
			{
				var jsonArrayAttachments = jsonObject["currentRequest"]?["attachments"]?.AsArray();
				if (jsonArrayAttachments is not null)
				{
					// Each attachment node is matched back to the model by id; First throws when
					// no attachment has that id, which fails the whole call.
					foreach (var atch in jsonArrayAttachments)
					{
						if (atch is not null)
						{
							var attch = requestVm.Attachments
								.First(x => x.Id == atch["id"]?.GetValue<int>());
							// Replaces the file content with its byte count, so a 2048-byte
							// attachment appears as data 2048 instead of its contents.
							atch["file"]!["data"] = JsonNode.Parse($"{attch.File.Data.Length}");
							if (attch.IsSigned)
							{
								// Signed attachments get the same treatment for signedData; when
								// SignedData is null the value becomes JSON null.
								atch["file"]!["signedData"] =
									JsonNode.Parse($"{attch.SignedData?.Length.ToString() ?? "null"}");
							}
						}
					}
				}
			}

			// Anonymization runs on the already trimmed currentRequest object, with the request
			// model passed alongside.
			Abstractions.Models.Request.RequestModel.AnonymizeJsonObject(true, jsonObject["currentRequest"]!.AsObject(), _requestProcessTreeViewModel.CurrentRequest);
		}

		return jsonObject.ToJsonString(JsonExtensions.DefaultJsonOptions);
	}

	public Stream GetLogStream()
	{
		var logFileName = m_LogFileNameResolver.GetLogFileName();
		// A missing or empty log name gives Stream.Null, which ReStreamFile turns into an empty
		// file rather than an error.
		if (logFileName.IsNullOrEmpty() || !File.Exists(logFileName))
		{
			return Stream.Null;
		}

		// ReadWrite and Delete sharing let the logger keep writing or rotating the file while it
		// is being copied.
		return new FileStream(
			logFileName,
			FileMode.Open,
			FileAccess.Read,
			FileShare.ReadWrite | FileShare.Delete,
			bufferSize: 4096, FileOptions.SequentialScan);
	}

	/// <summary>
	/// Works like GetLogStream but for the sibling file that has .0 inserted before the extension.
	/// </summary>
	public Stream GetLog0Stream()
	{
		var logFileName = m_LogFileNameResolver.GetLogFileName();
		// For example, logs/ZALBERIO.log becomes logs/ZALBERIO.0.log.
		logFileName = Path.Combine(Path.GetDirectoryName(logFileName) ?? "",
			Path.GetFileNameWithoutExtension(logFileName) + ".0" + Path.GetExtension(logFileName));
		if (logFileName.IsNullOrEmpty() || !File.Exists(logFileName))
		{
			return Stream.Null;
		}

		return new FileStream(
			logFileName,
			FileMode.Open,
			FileAccess.Read,
			FileShare.ReadWrite | FileShare.Delete,
			bufferSize: 4096, FileOptions.SequentialScan);
	}

	/// <summary>
	/// Opens the current user's personal store read-only; the store is disposed only after the HTML
	/// string has been built.
	/// </summary>
	public static string X509StoreMyAsHtml()
	{
		using var store = new X509Store(StoreName.My, StoreLocation.CurrentUser, OpenFlags.ReadOnly);
		return CertificatesToHtml(store.Certificates, StoreName.My).ToString();
	}

	public static string X509StoreCaAsHtml()
	{
		using var store = new X509Store(StoreName.CertificateAuthority, StoreLocation.CurrentUser, OpenFlags.ReadOnly);
		return CertificatesToHtml(store.Certificates, StoreName.CertificateAuthority).ToString();
	}

	/// <summary>
	/// Writes a heading and one table row per certificate: its index from WithIndex, serial number,
	/// subject, issuer, and validity range converted to local time.
	/// </summary>
	private static StringBuilder CertificatesToHtml(X509Certificate2Collection certs, StoreName storeName)
	{
		var sb = new StringBuilder($"<h3>Dump úložiště certifikátů - {storeName}</h3>{Environment.NewLine}");
		sb.AppendHtmlTable(["Index", "Sériové číslo", "Předmět", "Vydavatel", "Platnost od - do"],
			certs.AsEnumerable().WithIndex().Select(x => new[]
			{
				x.Item2.ToString(), x.Item1.GetSerialNumberString(), x.Item1.GetSubjectString(),
				x.Item1.GetIssuerSubjectString(),
				$"{x.Item1.NotBefore.ToLocalTime():HH:mm:ss dd.MM.yyyy} - {x.Item1.NotAfter.ToLocalTime():HH:mm:ss dd.MM.yyyy}"
			}));
		return sb;
	}

	public async Task<string> GetRequestsAsJsonAsync()
	{
		var requestsJson = await GetAnonymizedRequestsAsync();

		// Joins the ready JSON texts into an array: two requests A and B give the lines [, A
		// comma, B, ], while none give just [ and ], because the extra line break is added only
		// after something was joined.
		var sb = new StringBuilder();
		sb.AppendLine("[");
		sb.AppendJoin("," + Environment.NewLine, requestsJson);
		if (requestsJson.Count > 0)
		{
			sb.AppendLine();
		}
		sb.AppendLine("]");
		return sb.ToString();
	}

	public async Task<List<string>> GetAnonymizedRequestsAsync()
	{
		// Each request is serialized by its own ToAnonymizedJson, so the list holds finished JSON
		// texts, not objects.
		var allRequests = await _requestService.GetAllRequestsAsync();
		var requestsJson = allRequests
			.Select(x => x.ToAnonymizedJson())
			.ToList();
		return requestsJson;
	}

	public string PluginsAsHtml()
	{
		// Input plugins get section and group columns that output plugins lack; null resource
		// names print as the text null.
		var sb = new StringBuilder("<h3>Načtené vstupní pluginy</h3>");
		sb.AppendHtmlTable(["Id", "ResxAssemblyName", "ResxDictionaryName", "UiAction", "UiDescription", "Sekce", "Skupina"],
			_pluginService.RaInPlugins.Select((RaInPlugin plugin) =>
			{
				var localizer = GetLocalizerByPlugin(plugin);
				return new[]
				{
					plugin.Id, plugin.ResxAssemblyName ?? "null", plugin.ResxDictionaryName ?? "null",
					localizer[plugin.UiActionResxKey ?? "null"], localizer[plugin.UiDescriptionResxKey ?? "null"],
					plugin.Section.ToString(), plugin.GroupId
				};
			}));

		sb.AppendLine("<br>").AppendLine("<br>");

		sb.AppendLine("<h3>Načtené výstupní pluginy</h3>");
		sb.AppendHtmlTable(["Id", "ResxAssemblyName", "ResxDictionaryName", "UiAction", "UiDescription"],
			_pluginService.RaOutPlugins.Select(plugin =>
			{
				var localizer = GetLocalizerByPlugin(plugin);
				return new[]
				{
					plugin.Id, plugin.ResxAssemblyName ?? "null", plugin.ResxDictionaryName ?? "null",
					localizer[plugin.UiActionResxKey ?? "null"], localizer[plugin.UiDescriptionResxKey ?? "null"]
				};
			})
		);
		return sb.ToString();

		// Falls back to the shared SR localizer when the plugin has no resources of its own or
		// creating its localizer throws, so one faulty plugin does not stop the table.
		IStringLocalizer GetLocalizerByPlugin(RaPlugin plugin)
		{
			try
			{
				if (!plugin.HasCustomResx)
				{
					return SR.StringLocalizer;
				}

				return _stringLocalizerFactory.Create(plugin.ResxDictionaryName!, Assembly.GetAssembly(plugin.GetType())!);
			}
			catch
			{
				return SR.StringLocalizer;
			}
		}
	}

	/// <summary>
	/// Writes every configuration key with its value, one per line; line breaks inside values
	/// become a backslash and n, e.g. a value a, newline, b is written as key=a\nb, and a key
	/// without a value prints null.
	/// </summary>
	public string SerializeConfiguration()
	{
		var sb = new StringBuilder();
		foreach (var (key, value) in _configuration.AsEnumerable())
		{
			sb.Append(key).Append('=').Append(value?.ReplaceLineEndings("\\n") ?? "null").AppendLine();
		}

		return sb.ToString();
	}

	public static string GetFilesAsHtml()
	{
		var files = GetFiles();
		return ConvertFilesToHtml(files);
	}

	/// <summary>
	/// Walks every file under the executable's folder, subfolders included, recording its path
	/// relative to that folder, a SHA-512 checksum of its contents and its file version; a file
	/// that cannot be opened throws and ends the whole listing.
	/// </summary>
	public static List<TalnevoFileInfo> GetFiles()
	{
		var currentDir = DortelorDirectory.GetApplicationExeDirectory();
		var allFiles = Directory.EnumerateFiles(currentDir, "*", SearchOption.AllDirectories);
		var fileList = new List<TalnevoFileInfo>();

		foreach (string file in allFiles)
		{
			var fileInfo = new FileInfo(file);
			var versionInfo = FileVersionInfo.GetVersionInfo(fileInfo.FullName);
			// The stream is disposed at the end of each iteration, so only one file is open at a
			// time.
			using var fs = fileInfo.OpenRead();
			var hash = System.Security.Cryptography.SHA512.HashData(fs).ToChecksumString();
			fileList.Add(new TalnevoFileInfo(Path.GetRelativePath(currentDir, file), hash, versionInfo.FileVersion));
		}

		return fileList;
	}

	public static string ConvertFilesToHtml(List<TalnevoFileInfo> files)
	{
		var sb = new StringBuilder("<h3>Seznam souborů v adresáři aplikace</h3>");
		sb.AppendLine("<br>")
			.AppendLine("<br>");
		// One row per file; a file without a version shows an empty cell.
		sb.AppendHtmlTable(["Soubor", "SHA512", "Verze"],
			files.Select(f => new[] { f.RelativePath, f.Checksum, f.Version ?? "" }));
		return sb.ToString();
	}

	/// <summary>
	/// Version is null when the file has no version resource, as FileVersionInfo reports it.
	/// </summary>
	public record TalnevoFileInfo(string RelativePath, string Checksum, string? Version);
}
