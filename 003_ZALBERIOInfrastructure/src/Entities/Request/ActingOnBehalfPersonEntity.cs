/*
 * Holds identity details of a person acting on behalf of someone for one TalnevoRequestEntity,
 * linked through RequestId; every personal and document field is nullable, so a row may be only
 * partly filled.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace ZALBERIO.Infrastructure.Entities.Request;

public class ActingOnBehalfPersonEntity
{
    [Key]
    public int Id { get; set; }

    public int RequestId { get; set; }

    /// <summary>
    /// NoAction means deleting the request does not cascade to this row.
    /// </summary>
    [ForeignKey("RequestId")]
    [DeleteBehavior(DeleteBehavior.NoAction)]
    public TalnevoRequestEntity? Request { get; set; }

    public string? FirstName { get; set; }

    public string? LastName { get; set; }

    public string? BirthNumber { get; set; }

    public string? CompleteAddress { get; set; }

    public int? PrimaryIdentityDocumentType { get; set; }

    public string? PrimaryIdentityDocumentNumber { get; set; }

    public string? PrimaryIdentityDocumentIssuingCountry { get; set; }
}
