/*
 * Carries per-certificate options, mostly as nullable values so that "not given" stays distinct
 * from false.
 */
namespace ZALBERIO.Abstractions.Models.Request;

public class AdditionalCertificateInfo
{
    public bool? RequestMpsvFromRequest { get; set; }

    public bool? ActualRequestMpsv { get; set; }

    /// <summary>
    /// Unlike the other flags this is a plain bool, so it reads false when never set.
    /// </summary>
    public bool OverrideIkMpsv { get; set; }

    public CertSend? CertSendType { get; set; }

    public bool? PublishCertificate { get; set; }

    public string RevocationPassword { get; set; }

    public string Language { get; set; }
}
