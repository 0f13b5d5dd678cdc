using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using ZALBERIO.Abstractions.Models.Attachments;

using ValleTra.Abstractions.Dialogs;

namespace ZALBERIO.Abstractions.Services.Attachments;
public interface IAttachmentService
{
    /// <summary>
    /// The load method returns a nullable attachment, so callers must handle a load that produced
    /// nothing.
    /// </summary>
    Task<Attachment?> LoadFromDiskAsync(List<FileFilter> filters, AttachmentType type);
    FileInfo GetPreviewDocument(Attachment attachment);
    AttachmentFile ZipAttachments(List<Attachment> attachments);
    Task<AttachmentFile> ZipAttachmentsAsync(List<Attachment> attachments);
}
