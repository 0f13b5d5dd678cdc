/*
 * Wraps one Attachment for display by copying its type key, seen flag, file name and required flag
 * into observable properties at construction. UploadIsRequired is derived as IsRequired and not
 * CanSeePreview. It is recomputed whenever CanSeePreview is set and once at the end of
 * construction. SetIsSeen swaps the wrapped model but refreshes only IsSeen.
 */
using ZALBERIO.Abstractions.Models.Attachments;
using ZALBERIO.Core.Services.Attachments;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZALBERIO.ViewModels.Request.CaProcessing;

public class AttachmentViewModel : ObservableObject
{
    private bool _canSeePreview;
    private bool _isSeen;
    private bool _isPrinted;
    private bool _canDeleteAttachment;
    private string? _fileName;
    private short _copyCount;
    private bool _isRequired;
    private bool _uploadIsRequired;

    public AttachmentViewModel(Attachment attachment)
    {
        Attachment = attachment;
        NameStrKey = attachment.Type.ToStrKey();
        IsSeen = attachment.IsSeen;
        IsPrinted = false;
        // Preview counts as possible only when a file exists and its data has at least one byte,
        // so an empty Data array is treated like no file.
        CanSeePreview = attachment.File is { } && attachment.File.Data.Length > 0;
        CanDeleteAttachment = attachment.Type is AttachmentType.Additional;
        FileName = attachment.File?.Name;
        CopyCount = 2;
        IsRequired = attachment.IsRequired;
        // This recompute is needed because CanSeePreview was assigned before IsRequired, so its
        // setter ran with IsRequired still false. Example: a required attachment with no file
        // gives UploadIsRequired true, while one with a non-empty file gives false.
        UpdateUploadIsRequired();
    }

    public Attachment Attachment { get; set; }
    public Attachment? NoSensitiveProtocol { get; set; }

    public string NameStrKey { get; set; }

    public bool CanSeePreview
    {
        get => _canSeePreview;
        set
        {
            SetProperty(ref _canSeePreview, value);
            // This keeps UploadIsRequired in step with preview availability. Setting IsRequired
            // alone does not run this recompute.
            UpdateUploadIsRequired();
        }
    }

    public bool IsSeen
    {
        get => _isSeen;
        set => SetProperty(ref _isSeen, value);
    }

    public bool IsPrinted
    {
        get => _isPrinted;
        set => SetProperty(ref _isPrinted, value);
    }

    public bool CanDeleteAttachment
    {
        get => _canDeleteAttachment;
        set => SetProperty(ref _canDeleteAttachment, value);
    }

    public string? FileName
    {
        get => _fileName;
        set => SetProperty(ref _fileName, value);
    }

    public short CopyCount
    {
        get => _copyCount;
        set => SetProperty(ref _copyCount, value);
    }

    public bool IsRequired
    {
        get => _isRequired;
        set => SetProperty(ref _isRequired, value);
    }

    public bool UploadIsRequired
    {
        get => _uploadIsRequired;
        set => SetProperty(ref _uploadIsRequired, value);
    }

    /// <summary>
    /// Replaces the wrapped model and resyncs IsSeen from it; FileName, CanSeePreview and the other
    /// properties keep their earlier values.
    /// </summary>
    public void SetIsSeen(Attachment attachment)
    {
        Attachment = attachment;
        IsSeen = attachment.IsSeen;
    }
    
    private void UpdateUploadIsRequired()
    {
        UploadIsRequired = IsRequired && !CanSeePreview;
    }
}
