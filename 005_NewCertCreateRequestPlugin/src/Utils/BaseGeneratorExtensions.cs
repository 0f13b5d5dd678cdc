/*
 * Turns startup configuration into extra named arguments for the generator process.
 */
using ValleTra.Abstractions.Dialogs;
using ZALBERIO;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Services.NewCertGenerator;
using Microsoft.Extensions.Logging;
using NewCertCreateRequestPlugin.Models;
using NewCertCreateRequestPlugin.Resources;

namespace NewCertCreateRequestPlugin.Utils
{
    internal static class BaseGeneratorExtensions
    {
        public static void AppendStartupConfigData(
            this List<KeyValuePair<string, string>> coll,
            NewCertStartupConfigData data,
            ILogger logger)
        {
            // A null or empty reader name adds nothing; a reader named "R1" adds the pair
            // ("cardreader", "R1") after the existing entries.
            if (data.CardReaderName.IsNullOrEmpty() is false)
            {
                logger.LogInformation("Card reader was specified. Adding card reader '{CardReader}' argument to NewCert process", data.CardReaderName);
                coll.Add(new KeyValuePair<string, string>("cardreader", data.CardReaderName));
            }
        }
    }
}
