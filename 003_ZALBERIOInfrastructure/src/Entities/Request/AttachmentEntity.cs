using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace ZALBERIO.Infrastructure.Entities.Request;

/// <summary>
/// Represents entity that stores information about attachments related to the certificate request.
/// </summary>
public class AttachmentEntity
{
    /// <summary>
    /// Name, Extension, Data and Type are required members, so every object initializer must set
    /// them. Extension is stored apart from Name, even though Name includes it.
    /// </summary>
    [Key]
    public int Id { get; set; }

    /// <summary>
    /// Each attachment belongs to one request, and TalnevoRequestEntity.Attachments is the other
    /// side of this link.
    /// </summary>
    public int RequestId { get; set; }

    /// <summary>
    /// NoAction means removing the request does not delete its attachments.
    /// </summary>
    [ForeignKey("RequestId")]
    [DeleteBehavior(DeleteBehavior.NoAction)]
    public TalnevoRequestEntity? Request { get; set; }

    /// <summary>
    /// Gets the original name of the attachment, including extension.
    /// </summary>
    public required string Name { get; set; }

    /// <summary>
    /// Gets the extension of the original file.
    /// </summary>
    public required string Extension { get; set; }

    /// <summary>
    /// Gets the content of the attachment.
    /// </summary>
    public required byte[] Data { get; set; }

    /// <summary>
    /// Gets the type of the attachment.
    /// </summary>
    public required int Type { get; set; }

    /// <summary>
    /// Gets the value determining whether attachment was signed.
    /// </summary>
    public bool IsSigned { get; set; }

    /// <summary>
    /// Gets the value determining whether the user has seen the attachment.
    /// </summary>
    public bool IsSeen { get; set; }

    /// <summary>
    /// Gets the value determining whether the attachment is required.
    /// </summary>
    public bool IsRequired { get; set; }

    /// <summary>
    /// Gets the signed data of attachment.
    /// </summary>
    public byte[]? SignedData { get; set; }
}
