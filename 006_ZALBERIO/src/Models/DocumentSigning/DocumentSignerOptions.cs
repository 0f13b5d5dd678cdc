/*
 * TSA user name, Base64 encrypted password and service URL, each empty by default.
 */
namespace ZALBERIO.Models.DocumentSigning;

public class DocumentSignerOptions
{
    public string AuthUserName { get; set; } = string.Empty;
    public string AuthPassword { get; set; } = string.Empty;
    public string TsaServiceURL { get; set; } = string.Empty;
}
