/*
 * Mutable holder for two optional identifiers, OliId and IcidId.
 */
namespace ZALBERIO.Abstractions.Models.Request
{
    public class DalnevioData
    {
        public string? OliId { get; set; }
        public string? IcidId { get; set; }
    }
}
