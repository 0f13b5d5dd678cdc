using System.IO;
using System.Linq;
using NLog;
using NLog.Targets;
using NLog.Targets.Wrappers;
using ZALBERIO.Abstractions.Services.Utils;

namespace ZALBERIO.Models.Utils;

/// <summary>
/// The file that NLog's first file target writes now (configuration section "NLog"), as a full
/// path; empty when no file target is configured.
/// </summary>
public class NLogFileNameResolver : LogFileNameResolver
{
    public override string GetLogFileName()
    {
        var fileTarget = LogManager.Configuration?.AllTargets
            .Select(x => x is WrapperTargetBase wrapper ? wrapper.WrappedTarget : x)
            .OfType<FileTarget>()
            .FirstOrDefault();
        if (fileTarget is null)
        {
            return "";
        }

        var fileName = fileTarget.FileName.Render(new LogEventInfo { TimeStamp = System.DateTime.Now });
        return Path.GetFullPath(fileName);
    }
}
