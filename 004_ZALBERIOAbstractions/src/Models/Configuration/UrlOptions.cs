/*
 * One string setting per service name, each defaulting to empty rather than null, so an
 * unconfigured entry reads as an empty string.
 */
namespace ZALBERIO.Abstractions.Models.Configuration;

public class UrlOptions
{
    public string Sica { get; set; } = "";
    public string Qica { get; set; } = "";
    public string Bica { get; set; } = "";
    public string Storage { get; set; } = "";
    public string Esc { get; set; } = "";
    public string RAInfo { get; set; } = "";
    public string Otp4ev { get; set; } = "";
    public string BicaQscdId { get; set; } = "";
    public string IdP { get; set; } = "";
    public string Statistics { get; set; } = "";
}
