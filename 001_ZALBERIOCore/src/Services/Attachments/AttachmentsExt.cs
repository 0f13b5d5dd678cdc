/*
 * Extension helpers that find attachments by type, turn their bytes into Base64 text and sort
 * attachment types into groups. ToStrKey maps each type to a fixed key string, and any value it
 * does not list falls back to AttachmentType_Unknown.
 */
using System.Collections.Immutable;
using ZALBERIO.Abstractions.Models.Attachments;
using ZALBERIO.Guard;

namespace ZALBERIO.Core.Services.Attachments;

public static class AttachmentsExt
{
	/// <summary>
	/// Returns the first attachment whose type matches, or null when none does or the list is
	/// empty.
	/// </summary>
	public static Attachment? GetRequestProtocol(this List<Attachment> attachments) =>
		attachments.FirstOrDefault(x => x.Type == AttachmentType.RequestProtocol);

	public static Attachment? GetRequestAgreement(this LinkedList<Attachment> attachments) =>
		attachments.FirstOrDefault(x => x.Type == AttachmentType.RequestAgreement);

	/// <summary>
	/// SignedData is unwrapped with OrThrow and copied to an array before encoding.
	/// </summary>
	public static string SignedDataToBase64String(this Attachment attachment) =>
		Convert.ToBase64String(attachment.SignedData.OrThrow().ToArray());

	public static string FileDataToBase64String(this ImmutableArray<byte> fileData) =>
		Convert.ToBase64String(fileData.ToArray());

	public static bool IsRequestProtocol(this Attachment attachment) =>
		attachment.Type == AttachmentType.RequestProtocol;

	public static bool IsRequestAggrement(this Attachment attachment) =>
		attachment.Type == AttachmentType.RequestAgreement;

	/// <summary>
	/// OptionalAttachment is always optional. Any other type is optional only when it is neither
	/// required nor carries data. For example, a type that is not required and has 0 bytes gives
	/// true, the same with 5 bytes gives false, and a required one gives false.
	/// </summary>
	public static bool IsOptionaAttachment(this Attachment attachment) =>
		attachment.Type switch
		{
			AttachmentType.OptionalAttachment => true,
			_ => !(attachment.IsRequired || attachment.File.Data.Length > 0),
		};

	public static string ToStrKey(this AttachmentType type) =>
		type switch
		{
			AttachmentType.ConfirmationOfEmployment => "AttachmentType_ConfirmationOfEmployment",
			AttachmentType.AcademicDiploma => "AttachmentType_AcademicDiploma",
			AttachmentType.ExtractFromCommercialRegister =>
				"AttachmentType_ExtractFromCommercialRegister",
			AttachmentType.CertificateIssuanceAgreement =>
				"AttachmentType_CertificateIssuanceAgreement",
			AttachmentType.OptionalAttachment => "AttachmentType_OptionalAttachment",
			AttachmentType.OptionalAttachmentsZip => "AttachmentType_OptionalAttachmentsZip",
			AttachmentType.RequestProtocol => "AttachmentType_RequestProtocol",
			AttachmentType.RequestAgreement => "AttachmentType_RequestAgreement",
			AttachmentType.ConsentOfMpsv => "AttachmentType_ConsentOfMpsv",
			AttachmentType.RequestReplacementProtocol =>
				"AttachmentType_RequestReplacementProtocol",
			AttachmentType.ProformaInvoice => "AttachmentType_ProformaInvoice",
			_ => "AttachmentType_Unknown",
		};

	/// <summary>
	/// Only these four types count as request attachments; RequestProtocol, RequestAgreement,
	/// OptionalAttachmentsZip and every other type give false.
	/// </summary>
	public static bool IsRequestAttachment(this AttachmentType type) =>
		type switch
		{
			AttachmentType.ConfirmationOfEmployment
			or AttachmentType.AcademicDiploma
			or AttachmentType.ExtractFromCommercialRegister
			or AttachmentType.OptionalAttachment => true,
			_ => false,
		};
}
