/*
 * Plain address fields with no key of their own; ApplicantEntity and OrganizationEntity each hold
 * one, starting as an empty instance.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace ZALBERIO.Infrastructure.Entities.Request;

public class AddressEntity
{
    public string? Street { get; set; }

    public string? HouseNumber { get; set; }

    public string? City { get; set; }

    public string? PostalCode { get; set; }

    public string? Country { get; set; }
}
