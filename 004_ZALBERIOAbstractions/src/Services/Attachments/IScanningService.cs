/*
 * Scans one page per call into a nullable result, lists devices, and merges image byte arrays into
 * one AttachmentFile.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using ZALBERIO.Abstractions.Models.Attachments;

namespace ZALBERIO.Abstractions.Services.Attachments;
public interface IScanningService
{
    Task<ScanResult?> ScanOnePageAsync(IScannerDevice scanner, ScannerProperties? properties = null);
    List<IScannerDevice> GetScanners();
    public Task<AttachmentFile> MergeImagesIntoPdfAsync(IEnumerable<byte[]> images);
}
