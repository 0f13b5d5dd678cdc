/*
 * Helpdesk settings; archive encryption stays on unless the configuration sets it off.
 */
namespace ZALBERIO.Abstractions.Models.Configuration;

public class HelpdeskOptions
{
    public bool EncryptArchive { get; set; } = true;
}
