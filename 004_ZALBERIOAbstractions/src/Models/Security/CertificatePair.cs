/*
 * Pairs a required commercial certificate with an optional qualified one. It exposes the preferred
 * certificate, a check that both are present, and debugger text that shows serial numbers in
 * decimal where they fit.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;

namespace ZALBERIO.Abstractions.Models.Security;

[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public record CertificatePair
{
    /// <summary>
    /// The qualified certificate may be null, but a null commercial certificate throws
    /// ArgumentNullException, so CommercialCertificate is set on every instance built here.
    /// </summary>
    public CertificatePair(TalnevoCertificate? qualifiedCertificate, TalnevoCertificate commercialCertificate)
    {
        QualifiedCertificate = qualifiedCertificate;
        CommercialCertificate = commercialCertificate ??
                                throw new ArgumentNullException(nameof(commercialCertificate), "Commercial certificate cannot be null or empty!");
    }

    public CertificatePair(TalnevoCertificate commercialCertificate)
        : this(null, commercialCertificate)
    {
    }

    public TalnevoCertificate? QualifiedCertificate { get; }

    public TalnevoCertificate CommercialCertificate { get; }

    /// <summary>
    /// True only when both certificates are set; the attribute lets callers read
    /// QualifiedCertificate without a null check after testing this.
    /// </summary>
    [MemberNotNullWhen(true, nameof(QualifiedCertificate), nameof(CommercialCertificate))]
    public bool IsTwins => CommercialCertificate is not null && QualifiedCertificate is not null;

    /// <summary>
    /// Prefers the qualified certificate and falls back to the commercial one when it is null.
    /// </summary>
    public TalnevoCertificate Certificate => QualifiedCertificate ?? CommercialCertificate;

    private string GetDebuggerDisplay()
    {
        string? kcName = CommercialCertificate.GetNameInfo(X509NameType.SimpleName, false);
        // A hex serial that fits in a ulong is shown in decimal, e.g. "0A1F" becomes 2591; one
        // longer than 16 hex digits fails the parse and stays hex.
        string kcSerial = ulong.TryParse(CommercialCertificate.GetSerialNumberString(), NumberStyles.HexNumber, null, out ulong kcSerialDec)
                              ? kcSerialDec.ToString()
                              : CommercialCertificate.GetSerialNumberString();

        if (QualifiedCertificate is null)
            return $"KC: {{ {kcName}, {kcSerial} }}, QC: null";

        string? qcName = QualifiedCertificate.GetNameInfo(X509NameType.SimpleName, false);
        string qcSerial = ulong.TryParse(QualifiedCertificate.GetSerialNumberString(), NumberStyles.HexNumber, null, out ulong qcSerialDec)
                              ? qcSerialDec.ToString()
                              : QualifiedCertificate.GetSerialNumberString();
        return $"KC: {{ {kcName}, {kcSerial} }}, QC: {{ {qcName}, {qcSerial} }}";
    }

    /// <summary>
    /// A null qualified certificate prints as empty text after "Master:".
    /// </summary>
    public override string ToString()
        => $"Master: {QualifiedCertificate}\nSlave: {CommercialCertificate}";
}
