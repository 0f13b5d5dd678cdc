/*
 * Extension helpers for XML round-tripping of any object, for recording validation errors on a
 * RequestModel, and for logging objects as JSON through ILogger. The XML pair are independent
 * inverse helpers, and the logging helpers all serialize their arguments with
 * JsonExtensions.ToJson before handing them to the matching ILogger call.
 */
using ZALBERIO.Abstractions.Models.Request;
using Microsoft.Extensions.Logging;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Xml.Serialization;

namespace ZALBERIO.Core
{
    public static class Extensions
    {
        public static string ToXmlString<T>(this T o)
        {
            // The serializer is built from the compile-time T, not o's runtime type, so the
            // declared type decides which members are written.
            var xmlSerializer = new XmlSerializer(typeof(T));

            using var textWriter = new StringWriter();
            xmlSerializer.Serialize(textWriter, o);
            return textWriter.ToString();
        }

        public static T FromXmlString<T>(this string xml)
        {
            // The string is encoded as UTF-8 bytes and deserialized from that stream as T; the
            // result is cast, so a mismatched root element throws.
            using var ms = new MemoryStream(Encoding.UTF8.GetBytes(xml));
            var xmlSerializer = new XmlSerializer(typeof(T));
            return (T)xmlSerializer.Deserialize(ms);
        }

        public static void AddValidationError(this RequestModel r, string errorItemName, string errorMessage, bool errorMessageIsResxKey = false, bool isCritical = false)
        {
            // Appends to the request's existing list without checking for an earlier entry with
            // the same item name, so repeated calls add duplicates.
            r.ValidationErrors.Add(new(errorItemName, errorMessage, isCritical)
            {
                ErrorMessageIsResxKey = errorMessageIsResxKey
            });
        }

        public static void LogTraceJson<T>(this ILogger logger, string messageTemplate, T obj)
        {
            // Checking the level first skips the JSON serialization entirely when Trace is
            // disabled.
            if (logger.IsEnabled(LogLevel.Trace))
            {
                logger.LogTrace(messageTemplate, JsonExtensions.ToJson(obj)!);
            }
        }

        /// <summary>
        /// Unlike the Trace, Debug and Information helpers, the Critical and Error helpers
        /// serialize unconditionally.
        /// </summary>
        public static void LogCriticalJson<T>(this ILogger logger, string messageTemplate, T obj)
            => logger.LogCritical(messageTemplate, JsonExtensions.ToJson(obj)!);

        public static void LogErrorJson<T1, T2>(this ILogger logger, string messageTemplate, T1 obj, T2 obj2)
            => logger.LogError(messageTemplate, JsonExtensions.ToJson(obj)!, JsonExtensions.ToJson(obj2)!);

        public static void LogDebugJson<T1, T2>(this ILogger logger, string messageTemplate, T1 obj, T2 obj2)
        {
            if (logger.IsEnabled(LogLevel.Debug))
            {
                logger.LogDebug(messageTemplate, JsonExtensions.ToJson(obj)!, JsonExtensions.ToJson(obj2)!);
            }
        }

        public static void LogDebugJson<T1>(this ILogger logger, string messageTemplate, T1 obj)
        {
            if (logger.IsEnabled(LogLevel.Debug))
            {
                logger.LogDebug(messageTemplate, JsonExtensions.ToJson(obj)!);
            }
        }

        public static void LogInformationJson<T1>(this ILogger logger, string messageTemplate, T1 obj)
        {
            if (logger.IsEnabled(LogLevel.Information))
            {
                logger.LogInformation(messageTemplate, JsonExtensions.ToJson(obj)!);
            }
        }
    }
}
