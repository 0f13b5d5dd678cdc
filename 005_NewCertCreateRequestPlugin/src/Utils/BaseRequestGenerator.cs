/*
 * Runs the external generator process so that it writes a certificate request into a temporary
 * file, then returns that file's bytes as RaInData. CreateRequestUsingNewCertAsync fills a
 * NewCertStartupConfigData through the caller's configure callback and resolves the specific
 * configuration path next to the executing assembly. It then picks a fresh request file path and
 * passes it, with any reader argument, to INewCertGeneratorService. A status other than Ok throws;
 * Ok without a file yields null; otherwise the file is read and deleted.
 */
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Services.NewCertGenerator;
using Microsoft.Extensions.Logging;
using NewCertCreateRequestPlugin.Models;
using NewCertCreateRequestPlugin.Resources;
using System.IO;
using System.Reflection;

namespace NewCertCreateRequestPlugin.Utils
{
    public class BaseRequestGenerator
    {
        private readonly ILogger _logger;
        private readonly IFileProvider _fileProvider;
        private readonly IStringLocalizer _stringLocalizer;
        private readonly INewCertGeneratorService _newCertGeneratorService;

        public BaseRequestGenerator(
            ILogger logger,
            IFileProvider fileProvider,
            IStringLocalizer stringLocalizer,
            INewCertGeneratorService newCertGeneratorService)
        {
            _logger = logger;
            _fileProvider = fileProvider;
            _stringLocalizer = stringLocalizer;
            _newCertGeneratorService = newCertGeneratorService;
        }

        public async Task<RaInData?> CreateRequestUsingNewCertAsync(Action<NewCertStartupConfigData> configure, IWaitDialog waitDialog)
        {
            // Reopens a closed dialog first so it is visible while the process runs.
            if (!waitDialog.IsOpened)
            {
                await waitDialog.TryReopenAsync();
            }

            var data = new NewCertStartupConfigData();
            // If configure leaves SpecificConfigFileName null, the Path.Combine below throws
            // ArgumentNullException.
            configure(data);

            var configFileInfo = new FileInfo(Assembly.GetExecutingAssembly().Location);
            // With the assembly at C:\app\Plugin.dll and a file name of "a.json" this gives
            // C:\app\ClientConfigurations\a.json; "./" stands in only when the location yields no
            // directory.
            var configFileName = Path.Combine(configFileInfo.DirectoryName ?? "./", @"ClientConfigurations", data.SpecificConfigFileName);

            var tempReqFile = _fileProvider.GetRandomFile("req");
            // Clears any file already at that path, so a file found after the run can only come
            // from this run.
            TryDeleteFile(tempReqFile);

            List<KeyValuePair<string, string>> additionalParamaters = new()
            {
                new KeyValuePair<string, string>("reqfile", tempReqFile)
            };

            additionalParamaters.AppendStartupConfigData(data, _logger);

            waitDialog.Message = _stringLocalizer[nameof(Strings.CreateRequestCommonPlugin_ExecuteAsync_NewCertIsRunning)];
            _logger.LogInformation("Starting NewCert proccess for request generation. Request should be stored in {ReqFileName} after process finish", tempReqFile);

            // DefaultConfigFullFileName is whatever configure left on the object; neither plugin's
            // callback sets it.
            var requestResult = await _newCertGeneratorService.CreateRequestUsingNewCertAsync(
                specificConfigPath: configFileName,
                defaultConfigPath: data.DefaultConfigFullFileName,
                additionalArguments: additionalParamaters.ToArray());

            // Ok covers both a written request and a cancelled run, so the file check below
            // decides the result.
            if(requestResult != NewCertResultStatus.Ok)
            {
                _logger.LogError("Error occured during NewCert create request process. Status: {Status}. Throwing exception", requestResult);
                throw new NewCertGeneratorException(requestResult);
            }

            _logger.LogInformation("NewCert process finished successfully. Request was created or user manually cancelled proces generation.");

            // A missing file returns null without throwing, so callers cannot tell a cancelled run
            // from one that wrote nothing.
            if (File.Exists(tempReqFile) is false)
            {
                _logger.LogError("Request file {TempReqFileName} was not created. Returning null as result", tempReqFile);
                return null;
            }

            _logger.LogInformation("Request found in {TempReqFileName}. Reading request file", tempReqFile);
            var fileBytes = await _fileProvider.ReadFileAsync(tempReqFile);

            // The file is deleted only after its bytes are read; a failed delete is only logged
            // and does not affect the returned data.
            TryDeleteFile(tempReqFile);

            return new RaInData(fileBytes);
        }

        /// <summary>
        /// Catches and logs every exception, so cleanup never changes the request result or hides
        /// an earlier error.
        /// </summary>
        private void TryDeleteFile(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    _fileProvider.DeleteFile(filePath);
                }

                _fileProvider.DeleteFile(filePath);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Error occured during deleting file {FilePath}", filePath);
            }
        }
    }
}
