/*
 * Holds a person's name, birth number, full address and optional identification document, with a
 * nullable Id that may stay unset.
 */
namespace ZALBERIO.Abstractions.Models.Request;

public class ActingOnBehalfPerson
{
    public int? Id { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

    public string BirthNumber { get; set; }

    public string CompleteAddress { get; set; }

    public PersonalIdentificationDocument? PrimaryIdentificationDocument { get; set; }
}
