/*
 * Runs the external NewCert executable as a job to produce certificate requests, in either of two
 * modes. Renewal mode builds named command-line arguments and passes a temporary file listing
 * restricted smart-card prefixes. Config mode passes key="value" pairs pointing at configuration
 * files. Both modes check that the executable exists, block the window until the process exits,
 * and map exit code 0 to Ok and any other code to OtherError.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ELRIVO.IO;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.NewCertGenerator;
using ZALBERIO.Abstractions.Services.ThirdParty;
using ZALBERIO.Abstractions.Services.UserSettings;
using ZALBERIO.Guard;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace ZALBERIO.Core.Services.NewCertGenerator;

public partial class NewCertGeneratorService(
    ILogger<NewCertGeneratorService> logger,
    IOptions<NewCertOptions> newCertOptions,
    IApplicationLauncher applicationLauncher,
    IOptionsMonitor<AppOptions> appOptions,
    IOptionsMonitor<RaOptions> raOptions,
    IFileProvider fileProvider
) : INewCertGeneratorService
{
    /// <summary>
    /// Builds a named-argument command line for a renewal. A missing executable returns
    /// FileNotFound before any argument check is made.
    /// </summary>
    public async Task<NewCertResultStatus> CreateRenewalRequestAsync(
        string readerName,
        bool isOperatorReader,
        bool changeCard,
        string certSn,
        FileInfo requestFile
    )
    {
        var newCertExe = GetNewCertExe();
        if (!newCertExe.Exists)
        {
            return NewCertResultStatus.FileNotFound;
        }

        // A renewal from an operator reader needs the operator certificate serial number; client
        // renewals may omit it.
        if (isOperatorReader && certSn.IsNullOrEmpty())
        {
            ThrowHelper.ThrowArgumentException(
                "OPRA certificate serial number must be provided for operator reader",
                certSn
            );
        }

        // Flag yields an empty string when false, so a disabled option leaves only extra spaces in
        // the command line.
        var arguments =
            $"--use-named-args --renewal --environment {appOptions.CurrentValue.Environment} --renewal-reader {readerName.Escape()} "
            + $"{isOperatorReader.Flag("--renewal-operator")} {changeCard.Flag("--renewal-change-card")} --renewal-request-file {requestFile.FullName.Escape()}";

        if (!certSn.IsNullOrEmpty())
        {
            arguments += " --renewal-cert-sn " + certSn.Escape();
        }

        // The restrictions file is disposed only when this method returns, after the awaited exit,
        // so it stays in scope while NewCert reads it.
        using var smartCardRestrictionsFile = GetSmartCardRestrictionsFile(isOperatorReader);
        arguments += " --card-restrictions-file " + smartCardRestrictionsFile.FileInfo.FullName.Escape();

        logger.LogInformation("Creating renewal request for reader {ReaderName} using NewCert", readerName);

        using var process = applicationLauncher.StartAsJob(newCertExe.FullName, arguments);
        ThrowHelper.ThrowIfNull(process, "NewCert process was not started!");

        // Blocking the window and then awaiting the exit keeps the user from working in the
        // application while NewCert runs.
        applicationLauncher.BlockWindowUntilExit(process);

        await process.WaitForExitAsync();
        logger.LogInformation("NewCert process finished with exit code {ExitCode}", process.ExitCode);

        // Any nonzero exit code is collapsed into OtherError; the specific code only appears in
        // the log.
        return process.ExitCode == 0 ? NewCertResultStatus.Ok : NewCertResultStatus.OtherError;
    }

    /// <summary>
    /// Runs NewCert driven by configuration files. The executable is checked first, then the
    /// specific config file. The default config and extra arguments are optional.
    /// </summary>
    public async Task<NewCertResultStatus> CreateRequestUsingNewCertAsync(
        string specificConfigPath,
        string? defaultConfigPath = null,
        params KeyValuePair<string, string>[] additionalArguments
    )
    {
        var newCertExe = GetNewCertExe();
        if (!newCertExe.Exists)
        {
            return NewCertResultStatus.FileNotFound;
        }

        if (!File.Exists(specificConfigPath))
        {
            return NewCertResultStatus.ConfigNotFound;
        }

        var processArguments = PrepareProcessArguments(specificConfigPath, defaultConfigPath, additionalArguments);

        logger.LogInformation(
            "Starting NewCert proces using this command line: {NewCertPath} {Arguments}",
            newCertExe,
            processArguments
        );

        using var process = applicationLauncher.StartAsJob(newCertExe.FullName, processArguments);
        ThrowHelper.ThrowIfNull(process, "NewCert process was not started!");

        applicationLauncher.BlockWindowUntilExit(process);

        await process.WaitForExitAsync();
        logger.LogInformation("NewCert process finished with exit code {ExitCode}", process.ExitCode);

        return process.ExitCode == 0 ? NewCertResultStatus.Ok : NewCertResultStatus.OtherError;
    }

    private FileInfo GetNewCertExe()
    {
        // If ApplicationExecutablePath is absolute, Path.Combine returns it unchanged; otherwise
        // it is resolved against the application's exe directory.
        var path = Path.Combine(DortelorDirectory.GetApplicationExeDirectory(), newCertOptions.Value.ApplicationExecutablePath);

        return new FileInfo(path);
    }

    private TemporaryFile GetSmartCardRestrictionsFile(bool operatorCards)
    {
        logger.LogDebug("Getting smart card restrictions file - constructing it");

        // Selects the deny flag that matches the reader type. Options are read at call time, so
        // changed restrictions apply to the next renewal.
        var cards = raOptions
            .CurrentValue.Restrictions.SmartCardRestrictions.Where(x =>
                operatorCards ? x.DenyOperatorCertificateRenewal : x.DenyClientCertificateRenewal
            )
            .Select(x => x.Prefix)
            .ToList();
        logger.LogDebugJson("Smart card restrictions file constructed: {Cards}", cards);

        // Writes one prefix per line; with no matching restrictions, the file is empty.
        var file = fileProvider.WriteTemporaryFile("txt", string.Join(Environment.NewLine, cards));
        logger.LogDebug("Smart card restrictions file created at {File}", file.FullName);

        return file;
    }

    private static string PrepareProcessArguments(
        string specificConfigPath,
        string? defaultConfigPath,
        KeyValuePair<string, string>[]? additionalArguments = null
    )
    {
        // Produces key="value" pairs separated by spaces. For example, "a.cfg" with no default and
        // ("Mode","x") gives SpecificConfigPath="a.cfg" Mode="x".
        var sb = new StringBuilder().AppendFormat("SpecificConfigPath=\"{0}\"", specificConfigPath);

        // An empty or null default path is left out entirely.
        if (!defaultConfigPath.IsNullOrEmpty())
        {
            sb.AppendFormat(" DefaultConfigPath=\"{0}\"", defaultConfigPath);
        }

        // The params array can still be null if a caller passes null explicitly.
        if (additionalArguments != null)
        {
            foreach (var argument in additionalArguments)
            {
                sb.AppendFormat(" {0}=\"{1}\"", argument.Key, argument.Value);
            }
        }

        return sb.ToString();
    }

    // https://learn.microsoft.com/en-gb/dotnet/csharp/language-reference/builtin-types/string-escape-sequences#escaping-quotes-and-strings
    internal static string? Escape(string? original)
    {
        // Null and empty strings are returned as they are.
        if (string.IsNullOrEmpty(original))
        {
            return original;
        }

        var r = BackslashRegex().Replace(original, @"$1\$0");
        // A value containing whitespace is wrapped in quotes, and its trailing backslashes are
        // doubled so that they do not escape the closing quote. For example, C:\My Dir\ becomes
        // "C:\My Dir\\". Values without whitespace are not changed by this step.
        r = QuotedPathWithEscapedBackslashesRegex().Replace(r, "\"$1$2$2\"");

        return r;
    }

    [GeneratedRegex(@"(\*)")]
    private static partial Regex BackslashRegex();

    [GeneratedRegex(@"^(.*\s.*?)(\\*)$")]
    private static partial Regex QuotedPathWithEscapedBackslashesRegex();
}

internal static class CommandLineExtensions
{
    /// <summary>
    /// Extension form of NewCertGeneratorService.Escape, used when building the renewal arguments.
    /// </summary>
    public static string? Escape(this string? original)
    {
        return NewCertGeneratorService.Escape(original);
    }

    /// <summary>
    /// Returns the option text when the flag is true and an empty string otherwise.
    /// </summary>
    public static string Flag(this bool value, string flag)
    {
        return value ? flag : "";
    }
}
