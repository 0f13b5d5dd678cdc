/*
 * Describes a personal identification document by type, value and issuing country. It renders them
 * as a compact code, using "IDC" for IdCard and "PAS" for any other type. A shared NotSelected
 * instance marks that no document was chosen.
 */
using System.Diagnostics;

namespace ZALBERIO.Abstractions.Models.Request
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class PersonalIdentificationDocument
    {
        /// <summary>
        /// When value or country is missing, it shows a verbose form with "&lt;Null&gt;"
        /// placeholders. Otherwise IdCard, "CZ" and "123" give "{ IDCCZ-123 }".
        /// </summary>
        private string GetDebuggerDisplay()
        {
            if (Value.IsNullOrEmpty() || IssuingCountry.IsNullOrEmpty())
            {
                return $"{Type} IssuingCountry: {IssuingCountry ?? "<Null>"} Value: {Value ?? "<Null>"}";
            }

            return $"{{ {(Type == PersonalIdentificationDocumentType.IdCard ? "IDC" : "PAS")}{IssuingCountry}-{Value} }}";
        }

        public PersonalIdentificationDocumentType Type { get; set; }

        public string? Value { get; set; }

        public string? IssuingCountry { get; set; }

        /// <summary>
        /// Produces the same compact code without braces, for example "IDCCZ-123". A missing part
        /// is replaced by "&lt;null&gt;".
        /// </summary>
        public string ToPrettyString()
        {
            return (Type == PersonalIdentificationDocumentType.IdCard ? "IDC" : "PAS") + (IssuingCountry ?? "<null>") +
                   "-" + (Value ?? "<null>");
        }

        /// <summary>
        /// Returns the same instance on every access.
        /// </summary>
        public static PersonalIdentificationDocument NotSelected { get; } = new()
        {
            Type = PersonalIdentificationDocumentType.IdCard,
            Value = "NotSelected",
            IssuingCountry = "Country_NotSelected"
        };
    }
}
