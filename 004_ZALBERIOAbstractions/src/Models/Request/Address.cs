/*
 * Postal address with every part kept as a string, house number and postal code included.
 */
namespace ZALBERIO.Abstractions.Models.Request;

public class Address
{
    public string Street { get; set; }
    public string HouseNumber { get; set; }

    public string City { get; set; }

    public string PostalCode { get; set; }

    public string Country { get; set; }
}
