/*
 * Holds an identity document's type, issuer and number for one ApplicantEntity, linked through
 * ApplicantId; ApplicantEntity.IdpDocument is the other side, and deleting the applicant does not
 * cascade here.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace ZALBERIO.Infrastructure.Entities.Request;

public class IdpDocumentEntity
{
    [Key]
    public int Id { get; set; }
    
    public int ApplicantId { get; set; }
    
    [ForeignKey("ApplicantId")]
    [DeleteBehavior(DeleteBehavior.NoAction)]
    public ApplicantEntity? Applicant { get; set; }

    public int? DocumentType { get; set; }
    
    public string? DocumentIssuer { get; set; }
    
    public string? DocumentNumber { get; set; }
}
