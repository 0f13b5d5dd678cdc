/*
 * Writes a method's elapsed time in milliseconds through the static Logger; nothing is logged
 * until some caller sets Logger.
 */
using System.Reflection;
using Microsoft.Extensions.Logging;

namespace ZALBERIO.Infrastructure.Utils;

public class MethodTimeLogger
{
    public static ILogger? Logger { get; set; }

    public static void Log(MethodBase? methodBase, TimeSpan elapsed, string? message)
    {
        if (Logger == null)
            return;

        // A null method or message yields empty placeholders.
        Logger.LogInformation(
            "Method {}.{} executed in {} ms; {}",
            methodBase?.DeclaringType?.FullName, methodBase?.Name, elapsed.TotalMilliseconds, message ?? "");
    }
}
