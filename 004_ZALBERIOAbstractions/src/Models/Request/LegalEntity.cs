/*
 * Mutable model of a legal entity with id, name, CinNumber, VatNumber, country and an optional
 * Address. Every text field may be null.
 */
using ZALBERIO.Abstractions;

namespace ZALBERIO.Abstractions.Models.Request
{
    public class LegalEntity
    {
        public int Id { get; set; }

        public string? Name { get; set; }

        public string? CinNumber { get; set; }

        public string? VatNumber { get; set; }

        public string? Country { get; set; }

        public Address? Address { get; set; }
    }
}
