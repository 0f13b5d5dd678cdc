namespace ZALBERIO.Abstractions.Services.Security
{
    /// <summary>
    /// Registration authority code together with its location.
    /// </summary>
    public record RegistrationAuthorityInfo(CodeRA Code, string Location);
}
