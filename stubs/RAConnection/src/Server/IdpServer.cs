// Stand-in for the RAConnection CA client: the identity provider's work on its data folder.
using RAConnection.Exceptions;
using RAConnection.IdP.Identification;

namespace RAConnection.Server;

/// <summary>A person the identity provider knows (identities.json).</summary>
internal sealed class IdentitySeed
{
    public string? Name { get; set; }
    public string? Surname { get; set; }
    public string? BirthNumber { get; set; }
    public string? BirthDate { get; set; }
    public List<IdentificationDocument> Documents { get; set; } = new();
}

internal sealed partial class ServerFolder
{
    /// <summary>
    /// The applicant is identified when a known person holds one of the applicant's documents and
    /// has the same name, surname and birth number or date; otherwise NewData tells what the IdP has.
    /// </summary>
    private object? IdentifyApplicant(IdentificationReq request)
    {
        var user = request.UserData;
        IdentificationDocument?[] documents = [user.Document, user.Document2];
        var person = Seeded<List<IdentitySeed>>("identities.json").FirstOrDefault(p => p.Documents.Any(d => documents.Any(u =>
            u is not null && u.Type == d.Type && Same(u.Number, d.Number) && SameCountry(u.Country, d.Country))));
        if (person is null)
            throw new IdPIdentificationException("The identity provider does not know the applicant's document.");

        bool same = Same(person.Name, user.Name) && Same(person.Surname, user.Surname)
                    && (user.BirthNumber is null || Same(person.BirthNumber, user.BirthNumber))
                    && (user.BirthDate is null || Same(person.BirthDate, user.BirthDate));
        if (!same)
            throw new IdPIdentificationException("The applicant's data differ from the identity provider's.",
                $"{person.Name} {person.Surname}, {person.BirthNumber ?? person.BirthDate}");
        return null;
    }
}
