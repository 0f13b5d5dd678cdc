/*
 * Converts between stored certificate entities and in-memory certificate pairs. When a pair has
 * two certificates, the second is stored as the entity's Slave. Going from entity to pair reads
 * the RawData of the entity and of its Slave. Going from pair to entity copies the identifying
 * fields, the raw bytes and the validity dates.
 */
using System.Security.Cryptography.X509Certificates;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Infrastructure.Entities.Certificates;
using Riok.Mapperly.Abstractions;

namespace ZALBERIO.Core.Mappers.Security;

[Mapper]
public static partial class CertificateMapper
{
	public static CertificatePair ToCertificatePair(this CertificateEntity entity)
	{
		// With no Slave the pair is built from the entity's own bytes alone; otherwise the
		// entity's bytes are the first argument and the Slave's bytes the second.
		return entity.Slave == null
			? new CertificatePair(new TalnevoCertificate(entity.RawData))
			: new CertificatePair(
				new TalnevoCertificate(entity.RawData),
				new TalnevoCertificate(entity.Slave.RawData)
			);
	}

	public static CertificateEntity ToCertificateEntity(this CertificatePair pair)
	{
		// A qualified certificate becomes the top entity and the commercial one nests under it as
		// Slave; without a qualified certificate the commercial certificate is stored alone with a
		// null Slave.
		return pair.QualifiedCertificate == null
			? new CertificateEntity(
				pair.CommercialCertificate.Subject,
				pair.CommercialCertificate.Issuer,
				pair.CommercialCertificate.SerialNumber,
				pair.CommercialCertificate.Thumbprint,
				pair.CommercialCertificate.RawData,
				pair.CommercialCertificate.NotBefore,
				pair.CommercialCertificate.NotAfter,
				null
			)
			: new CertificateEntity(
				pair.QualifiedCertificate.Subject,
				pair.QualifiedCertificate.Issuer,
				pair.QualifiedCertificate.SerialNumber,
				pair.QualifiedCertificate.Thumbprint,
				pair.QualifiedCertificate.RawData,
				pair.QualifiedCertificate.NotBefore,
				pair.QualifiedCertificate.NotAfter,
				pair.CommercialCertificate?.ToCertificateEntity()
			);
	}

	/// <summary>
	/// Mapperly generates this body and skips Slave, so entities built directly from an
	/// X509Certificate2 carry no nested certificate.
	/// </summary>
	[MapperIgnoreTarget(nameof(CertificateEntity.Slave))]
	public static partial CertificateEntity ToCertificateEntity(this X509Certificate2 cert);
}
