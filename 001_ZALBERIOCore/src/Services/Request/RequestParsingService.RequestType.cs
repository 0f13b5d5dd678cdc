namespace ZALBERIO.Core.Services.Request;

public partial class RequestParsingService
{
    /// <summary>
    /// The form of a request text: well-formed XML or plain key=value lines.
    /// </summary>
    private enum RequestType
    {
        XML,
        PLAIN
    }
}
