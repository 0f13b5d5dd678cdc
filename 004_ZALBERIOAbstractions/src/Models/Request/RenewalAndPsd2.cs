/*
 * Plain settable data holders hung off a request. Psd2 carries an NCA name and code, an
 * organization type, four PSP flags and an id. Renewal carries three optional certificate serial
 * numbers and an optional acceptance time.
 */
namespace ZALBERIO.Abstractions.Models.Request;

public class Psd2
{
    public string? NcaName { get; set; }
    public string? NcaCode { get; set; }
    public Psd2OrganizationType? OrganizationType { get; set; }
    public bool PspAs { get; set; }
    public bool PspPi { get; set; }
    public bool PspAi { get; set; }
    public bool PspIc { get; set; }
    public int Id { get; set; }
}

public class Renewal
{
    public string? RenewingCertificateSerialNumber { get; set; }
    public string? RenewingCertificateSerialNumber2 { get; set; }
    public string? SigningCertificateSerialNumber { get; set; }
    public DateTime? RequestAcceptanceTime { get; set; }
}
