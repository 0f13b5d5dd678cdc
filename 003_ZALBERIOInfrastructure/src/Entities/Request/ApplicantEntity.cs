/*
 * Stores the applicant of one TalnevoRequestEntity, linked through RequestId, with personal,
 * contact and identity-document details, an embedded address and an optional IdpDocumentEntity.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace ZALBERIO.Infrastructure.Entities.Request;

public class ApplicantEntity
{
    [Key]
    public int Id { get; set; }

    public int RequestId { get; set; }

    [ForeignKey("RequestId")]
    [DeleteBehavior(DeleteBehavior.NoAction)]
    public TalnevoRequestEntity? Request { get; set; }

    public string? TitleBefore { get; set; }

    public string? TitleAfter { get; set; }

    public string? FirstName { get; set; }

    public string? LastName { get; set; }

    public string? BirthNumber { get; set; }

    public string? Email { get; set; }

    public string? Phone { get; set; }

    public string? SecondaryIdentificationDocument { get; set; }

    public string? OtherDocuments { get; set; }

    /// <summary>
    /// Starts as an empty AddressEntity, so a new applicant never has a null address, even before
    /// any address field is filled.
    /// </summary>
    [Required]
    public AddressEntity Address { get; set; } = new();

    public int? PrimaryIdentityDocumentType { get; set; }

    public string? PrimaryIdentityDocumentNumber { get; set; }

    public string? PrimaryIdentityDocumentIssuingCountry { get; set; }

    public int? Gender { get; set; }

    /// <summary>
    /// IdpDocumentEntity points back here through ApplicantId; IdpVerified below is a separate flag
    /// and is not derived from whether this is set.
    /// </summary>
    public IdpDocumentEntity? IdpDocument { get; set; }

    public bool IdpVerified { get; set; }
}
