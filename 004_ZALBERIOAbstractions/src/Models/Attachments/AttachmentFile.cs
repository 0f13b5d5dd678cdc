/*
 * Immutable file record holding a name, an extension and its content as an ImmutableArray of
 * bytes. The shared Empty instance has a blank name and extension and no bytes, so it can stand in
 * for a null file.
 */
using System.Collections.Immutable;

namespace ZALBERIO.Abstractions.Models.Attachments;

public record AttachmentFile
{
	// Empty file to avoid null
	public static readonly AttachmentFile Empty = new("", "");

	public AttachmentFile(string fileName, string fileExtension, byte[] data)
	{
		Name = fileName;
		Extension = fileExtension;
		Data = ImmutableArray.Create(data);
	}

	/// <summary>
	/// Passes an empty array, so Data holds zero bytes rather than a default ImmutableArray.
	/// </summary>
	public AttachmentFile(string fileName, string fileExtension) : this(fileName, fileExtension, [])
	{
    }
    
    /// <summary>
    /// FileInfo.Name keeps the extension and FileInfo.Extension keeps the dot, so "report.pdf"
    /// gives Name "report.pdf" and Extension ".pdf".
    /// </summary>
    public AttachmentFile(FileInfo file, byte[] data)
    {
        Name = file.Name;
        Extension = file.Extension;
        Data = ImmutableArray.Create(data);
    }

	public string Name { get; init; }
	public string Extension { get; init; }
	public ImmutableArray<byte> Data { get; init; }
}
