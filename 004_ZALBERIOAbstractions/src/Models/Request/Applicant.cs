/*
 * Describes the applicant through names and titles, contact details, address and identification
 * documents.
 */
namespace ZALBERIO.Abstractions.Models.Request;

public class Applicant
{
    public int Id { get; set; }

    public string TitleBefore { get; set; }

    public string TitleAfter { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

    public string BirthNumber { get; set; }

    public string Email { get; set; }

    public string Phone { get; set; }

    public Address Address { get; set; }

    public PersonalIdentificationDocument PrimaryIdentificationDocument { get; set; }

    public IdpDocument IdpDocument { get; set; }

    /// <summary>
    /// Kept apart from IdpDocument, and nothing in this class ties the flag to that document being
    /// present.
    /// </summary>
    public bool IdpVerified { get; set; }

    /// <summary>
    /// Unlike the primary document, the secondary document and other documents are free-text
    /// strings.
    /// </summary>
    public string SecondaryIdentificationDocument { get; set; }

    public string OtherDocuments { get; set; }

    /// <summary>
    /// Nullable, so an unspecified sex stays distinct from every Gender value.
    /// </summary>
    public Gender? Sex { get; set; }
}
