/*
 * Settings for the RA in use, made up of its code and location, the list of known RA codes with
 * cities, and its restrictions.
 */
namespace ZALBERIO.Abstractions.Models.Security;

public class RaOptions
{
    public string CodeRa { get; set; }

    public string Location { get; set; }

    /// <summary>
    /// Built with nameof, so each key always matches its property's name, even after a rename.
    /// </summary>
    public const string KeyCodeRa = nameof(CodeRa);
    public const string KeyLocation = nameof(Location);

    public IList<RaDetail> CodesRa { get; set; } = new List<RaDetail>();

    /// <summary>
    /// Finds the CodesRa entry whose Code matches CodeRa regardless of case and returns null when
    /// none matches, including when CodeRa itself is null.
    /// </summary>
    public RaOptions.RaDetail CurrentRa => CodesRa.FirstOrDefault(x => x.Code.Equals(CodeRa, StringComparison.InvariantCultureIgnoreCase));

    public RaRestrictions Restrictions { get; set; } = new RaRestrictions();

    public record RaDetail
    {
        public string Code { get; init; } = "";

        public string City { get; init; } = "";
    }
}
