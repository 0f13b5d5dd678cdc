/*
 * Plain exception type with the usual empty, message, and message-plus-inner-exception
 * constructors.
 */
namespace ZALBERIO.Abstractions.Services.Plugins;

public class PluginDownloadException : Exception
{
    public PluginDownloadException()
    {
    }

    public PluginDownloadException(string message) : base(message)
    {
    }

    public PluginDownloadException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
