/*
 * Formats address parts into display strings. Every method appends only non-blank parts and adds a
 * separator only when text is already present, so missing parts never leave leading or doubled
 * separators. All-blank input gives an empty string.
 */
using ZALBERIO.Abstractions.Models.Request;
using System.Text;

namespace ZALBERIO.Abstractions.Models.Helpers
{
    public class AddressStringBuilder
    {
        /// <summary>
        /// A null address gives an empty string; otherwise its fields are passed to the string
        /// overload.
        /// </summary>
        public static string BuildFullString(Address address)
        {
            if(address == null)
            {
                return "";
            }

            return BuildFullString(address.Street, 
                address.HouseNumber, 
                address.City, 
                address.PostalCode,
                address.Country);
        }

        /// <summary>
        /// Order is street, house number, city, postal code, country, with a space after the street
        /// and commas before the rest. Example: Main, 5, Town, 12345, X gives "Main 5, Town, 12345,
        /// X"; with no street it gives "5, Town, 12345, X".
        /// </summary>
        public static string BuildFullString(
            string? street, 
            string? houseNumber, 
            string? city, 
            string? postalCode, 
            string? country)
        {
            var sb = new StringBuilder();

            if (!string.IsNullOrWhiteSpace(street))
            {
                sb.Append(street);
            }

            if (!string.IsNullOrWhiteSpace(houseNumber))
            {
                if (sb.Length > 0)
                {
                    sb.Append(" ");
                }
                sb.Append(houseNumber);
            }

            if (!string.IsNullOrWhiteSpace(city))
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }

                sb.Append(city);
            }

            if (!string.IsNullOrWhiteSpace(postalCode))
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }

                sb.Append(postalCode);
            }

            if (!string.IsNullOrWhiteSpace(country))
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }

                sb.Append(country);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Joins street and house number with one space; if either is blank, the other is returned
        /// alone.
        /// </summary>
        public static string BuildStreetAndHouseNumber(string? street, string? houseNumber)
        {
            var sb = new StringBuilder();

            if (!string.IsNullOrWhiteSpace(street))
            {
                sb.Append(street);
            }

            if (!string.IsNullOrWhiteSpace(houseNumber))
            {
                if (sb.Length > 0)
                {
                    sb.Append(" ");
                }
                sb.Append(houseNumber);
            }

            return sb.ToString();
        }

        /// <summary>
        /// The parameters are not marked nullable, but IsNullOrWhiteSpace also skips null values.
        /// Example: Town and 12345 give "Town, 12345".
        /// </summary>
        public static string BuildCityAndPostalCode(string city, string postalCode)
        {
            var sb = new StringBuilder();


            if (!string.IsNullOrWhiteSpace(city))
            {
                sb.Append(city);
            }

            if (!string.IsNullOrWhiteSpace(postalCode))
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }

                sb.Append(postalCode);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Unlike BuildFullString, this leaves out the country, puts the postal code before the
        /// city and joins the postal code with a space. Example: Main, 5, 12345, Town gives "Main 5
        /// 12345, Town".
        /// </summary>
        public static string BuildAddressWithoutCountry(Address address)
        {
            if (address == null)
            {
                return "";
            }

            var sb = new StringBuilder();


            if (!string.IsNullOrWhiteSpace(address.Street))
            {
                sb.Append(address.Street);
            }

            if (!string.IsNullOrWhiteSpace(address.HouseNumber))
            {
                if (sb.Length > 0)
                {
                    sb.Append(" ");
                }

                sb.Append(address.HouseNumber);
            }
            // The postal code is separated by a space, not a comma.
            if (!string.IsNullOrWhiteSpace(address.PostalCode))
            {
                if (sb.Length > 0)
                {
                    sb.Append(" ");
                }
                sb.Append(address.PostalCode);
            }

            if (!string.IsNullOrWhiteSpace(address.City))
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }

                sb.Append(address.City);
            }

            return sb.ToString();
        }
    }
}
