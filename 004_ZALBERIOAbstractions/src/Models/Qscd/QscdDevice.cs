/*
 * Immutable records describing a signing device: its required id, whether it supports key proof,
 * and optional certification info for e-signatures and e-seals. Each certification info holds a
 * validity flag and optional start and end dates.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZALBERIO.Abstractions.Models.Qscd;

public record QscdDeviceModel
{
    public required string Id { get; init; }
    public bool SupportKeyProof { get; init; }
    public QscdCertificationInfoModel? EsignCertificationInfo { get; init; }

    /// <summary>
    /// This lets the compiler treat EsignCertificationInfo as non-null after callers check that
    /// this is true; it changes no runtime behaviour.
    /// </summary>
    [MemberNotNullWhen(true, nameof(EsignCertificationInfo))]
    public bool HasEsignCertification => EsignCertificationInfo != null;

    public QscdCertificationInfoModel? EsealCertificationInfo { get; init; }

    [MemberNotNullWhen(true, nameof(EsealCertificationInfo))]
    public bool HasEsealCertification => EsealCertificationInfo != null;
}

public record QscdCertificationInfoModel
{
    public bool CertificationIsValid { get; init; }
    public DateTime? ValidFrom { get; init; }
    public DateTime? ValidTo { get; init; }
}
