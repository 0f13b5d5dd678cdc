/*
 * Copies the given text to the clipboard and completes asynchronously.
 */
namespace ZALBERIO.Abstractions.Services.ThirdParty;

public interface ISystemUtilsService
{
    Task CopyTextToClipboardAsync(string text);
}
