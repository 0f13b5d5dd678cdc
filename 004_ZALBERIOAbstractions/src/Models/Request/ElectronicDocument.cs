/*
 * Mutable document model with a name, raw Data bytes, a separate SignedData array, a type and a
 * Seen flag.
 */
namespace ZALBERIO.Abstractions.Models.Request
{
    public class ElectronicDocument
    {
        public string? Name { get; set; }
        public byte[]? Data { get; set; }
        public byte[]? SignedData { get; set; }
        public ElectronicDocumentType Type { get; set; }
        public bool Seen { get; set; }
    }
}
