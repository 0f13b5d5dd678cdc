/*
 * Builds attachments from files the user picks, writes an attachment's bytes to a temporary file
 * for preview, and packs attachments into one in-memory zip. Loading asks the dialog manager for a
 * path and then the file provider for the bytes. A cancelled dialog and a read failure both give
 * null. Zipping stores the signed bytes for signed attachments and the raw file bytes for the
 * rest, and can run on the thread pool.
 */
using System.Collections.Immutable;
using System.IO.Compression;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Attachments;
using ZALBERIO.Abstractions.Services.Attachments;
using Microsoft.Extensions.Logging;

namespace ZALBERIO.Core.Services.Attachments;

public class AttachmentService(
	ILogger<AttachmentService> logger,
	IStringLocalizer stringLocalizer,
	IDialogManager dialogManager,
	IFileProvider fileProvider
) : IAttachmentService
{
	private readonly ILogger<AttachmentService> _logger = logger;

	private readonly IStringLocalizer _stringLocalizer = stringLocalizer;

	private readonly IDialogManager _dialogManager = dialogManager;

	private readonly IFileProvider _fileProvider = fileProvider;

	public async Task<Attachment?> LoadFromDiskAsync(
		List<FileFilter> filters,
		AttachmentType type
	)
	{
		_logger.LogInformation("Loading attachment from disk...");

		var path = await _dialogManager.ShowOpenFileDialogAsync(
			new OpenFileDialogOptions
			{
				Title = _stringLocalizer["OpenFileDialog_Title"],
				Filter = filters,
				DialogId = "LoadAttachmentFromDiskDialog",
			}
		);

		// A null or empty path counts as no selection, so nothing is read.
		if (path.IsNullOrEmpty())
		{
			_logger.LogWarning("No file was selected");
			return null;
		}

		var file = new FileInfo(path!);

		// Any read error is logged and becomes null, the same result the caller gets when nothing
		// is selected.
		try
		{
			return new Attachment(new AttachmentFile(file, _fileProvider.ReadFile(file)), type);
		}
		catch (Exception ex)
		{
			_logger.LogError(ex, "Error occured while reading file");
			return null;
		}
	}

	public FileInfo GetPreviewDocument(Attachment attachment)
	{
		return _fileProvider.WriteTemporaryFile(
			attachment.File.Extension,
			attachment.File.Data.AsSpan()
		);
	}

	public AttachmentFile ZipAttachments(List<Attachment> attachments)
	{
		using var compressedFileStream = new MemoryStream();
		// leaveOpen true keeps the memory stream usable after the archive is disposed; the central
		// directory is only written on that dispose, so ToArray must run after this block.
		using (var archive = new ZipArchive(compressedFileStream, ZipArchiveMode.Create, true))
		{
			foreach (var attachment in attachments)
			{
				// Disposing at the end of each pass, including through continue, closes the entry
				// before the next one is created, as create mode allows only one open entry at a
				// time.
				using var zipEntryStream = archive.CreateEntry(attachment.File.Name).Open();
				if (attachment.IsSigned)
				{
					// A signed attachment without signed data stops the whole zip rather than
					// writing a partial entry.
					if (attachment.SignedData == null)
					{
						_logger.LogError(
							"SignedData in attachment is null despite IsSigned is true"
						);
						throw new NullReferenceException("SignedData is null");
					}
					zipEntryStream.Write(attachment.SignedData.Value.AsSpan());
					continue;
				}
				zipEntryStream.Write(attachment.File.Data.AsSpan());
			}
		}
		return new AttachmentFile("Attachments.zip", ".zip", compressedFileStream.ToArray());
	}

	public Task<AttachmentFile> ZipAttachmentsAsync(List<Attachment> attachments)
	{
		return Task.Run(() => ZipAttachments(attachments));
	}
}
