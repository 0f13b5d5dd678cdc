/*
 * Stores billing organisation data for one request, linked through RequestId, with an embedded
 * address and registration details.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace ZALBERIO.Infrastructure.Entities.Request;

public class OrganizationEntity
{
    /// <summary>
    /// Rejects a null, empty or whitespace name; the public Name setter and the private EF Core
    /// constructor do not repeat this check, so Name can still be null.
    /// </summary>
    public OrganizationEntity(string name)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            throw new ArgumentException($"'{nameof(name)}' cannot be null or whitespace.", nameof(name));
        }

        Name = name;
    }

    [Key]
    public int Id { get; set; }

    public int RequestId { get; set; }

    [ForeignKey("RequestId")]
    [DeleteBehavior(DeleteBehavior.NoAction)]
    public TalnevoRequestEntity? Request { get; set; }

    public string? Name { get; set; }

    public string? CinNumber { get; set; }

    public string? VatNumber { get; set; }

    /// <summary>
    /// Starts as an empty address, so it is never null on a new object.
    /// </summary>
    [Required]
    public AddressEntity Address { get; set; } = new();

    public string? RegistrationCountry { get; set; }

    /// <summary>
    /// Required for EntityFramework Core.
    /// </summary>
    private OrganizationEntity() { }
}
