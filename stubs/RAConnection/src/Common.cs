// Stand-in for the RAConnection CA client: the request header.
namespace RAConnection.Common;

public class HeaderObject
{
    public string? Version { get; set; }
    public string? Type { get; set; }
    public string? SubType { get; set; }
    public string? Client { get; set; }
    public string? AnswerFormat { get; set; }

    public enum CASubTypes
    {
        Info
    }
}
