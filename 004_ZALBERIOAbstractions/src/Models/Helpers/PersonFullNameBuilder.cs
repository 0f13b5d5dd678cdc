/*
 * Builds a display name from an optional leading title, first name, last name and an optional
 * trailing title, skipping blank parts.
 */
using ZALBERIO.Abstractions.Models.Request;
using System;
using System.Text;

namespace ZALBERIO.Abstractions.Models.Helpers;

public static class PersonFullNameBuilder
{
    /// <summary>
    /// Reads the applicant's fields directly, so a null applicant throws.
    /// </summary>
    public static string Build(Applicant applicant)
    {
        return PersonFullNameBuilder.Build(applicant.TitleBefore, applicant.FirstName, applicant.LastName, applicant.TitleAfter);
    }

    /// <summary>
    /// Parts are joined with spaces. Example: "Dr.", "First", "Last", "PhD" gives "Dr. First Last,
    /// PhD".
    /// </summary>
    public static string Build(string titleBefore, string firstName, string lastName, string titleAfter)
    {
        var sb = new StringBuilder();

        if (!string.IsNullOrWhiteSpace(titleBefore))
        {
            sb.Append(titleBefore);
        }

        if (!string.IsNullOrWhiteSpace(firstName))
        {
            if (sb.Length > 0)
            {
                sb.Append(' ');
            }

            sb.Append(firstName);
        }
        
        if (!string.IsNullOrWhiteSpace(lastName))
        {
            if (sb.Length > 0)
            {
                sb.Append(' ');
            }

            sb.Append(lastName);
        }

        if (!string.IsNullOrWhiteSpace(titleAfter))
        {
            // A trailing title that already starts with ", " is appended unchanged, which avoids a
            // doubled comma. If every earlier part is blank, no comma is added unless the title
            // brings its own.
            if (!titleAfter.StartsWith(", ") && sb.Length > 0)
            {
                sb.Append(", ");
            }

            sb.Append(titleAfter);
        }

        return sb.ToString();
    }
}
