using System.Text.RegularExpressions;

namespace ZALBERIO.Abstractions;

public partial class ValidationRegexes
    {

        /// <summary>
        /// Formats allowed: 2 digits, dot, 2 digits, dot, 4 digits
        /// </summary>
        [GeneratedRegex("^[0-9]{2}\\.[0-9]{2}\\.[0-9]{4}$", RegexOptions.Compiled)]
        public static partial Regex BirthDayReg();

        /// <summary>
        /// Formats allowed: only digits
        /// </summary>
        [GeneratedRegex("^[0-9]+$", RegexOptions.Compiled)]
        public static partial Regex OnlyDigitsReg();

        /// <summary>
        /// Formats allowed: somedomain@provider.sth
        /// </summary>
        [GeneratedRegex("^[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+\\.[a-zA-Z]{2,}$", RegexOptions.Compiled)]
        public static partial Regex EmailReg();

        /// <summary>
        /// Formats allowed: optional '+', then 10-12 digits
        /// </summary>
        [GeneratedRegex("^\\+?[0-9]{10,12}$", RegexOptions.Compiled)]
        public static partial Regex PhoneReg();

        /// <summary>
        /// Formats allowed: 123, 123A, 123/123
        /// </summary>
        [GeneratedRegex("^(\\d{1,4}\\/\\d{1,4}|\\d{1,4}[a-zA-Z]?)$", RegexOptions.Compiled)]
        public static partial Regex HouseNumberReg();

        /// <summary>
        /// Formats allowed: 123 45
        /// </summary>
        [GeneratedRegex("^\\d{3}\\s?\\d{2}$", RegexOptions.Compiled)]
        public static partial Regex PostalCodeReg();

        /// <summary>
        /// Formats allowed: 2 letters followed by 8-12 alphanumeric chars
        /// </summary>
        [GeneratedRegex("^[a-zA-Z]{2}[a-zA-Z0-9]{8,12}$", RegexOptions.Compiled)]
        public static partial Regex VatReg();

        /// <summary>
        /// Accepts 2 to 8 uppercase letters A-Z only. Lowercase letters, digits and an empty string
        /// fail, and the anchors make the whole input match, so surrounding spaces must be trimmed
        /// before validation.
        /// </summary>
        [GeneratedRegex("^[A-Z]{2,8}$", RegexOptions.Compiled)]
        public static partial Regex NcaIdReg();

        /// <summary>
        /// Formats allowed: 4-32 chars only alphanumeric
        /// </summary>
        [GeneratedRegex("^[a-zA-Z0-9]{4,32}$", RegexOptions.Compiled)]
        public static partial Regex ChallengePasswordRegex();
}
