/*
 * Immutable attachment record that pairs a file and its type with an id, optional signed bytes,
 * and seen, signed and required flags.
 */
using System.Collections.Immutable;


namespace ZALBERIO.Abstractions.Models.Attachments;

public record Attachment(AttachmentFile File, AttachmentType Type)
{
    public int Id { get; init; }
    public ImmutableArray<byte>? SignedData { get; init; }

    public bool IsSeen { get; init; }
    public bool IsSigned { get; init; }
    public bool IsRequired { get; init; }
}
