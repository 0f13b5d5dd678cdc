using System.Text;
using System.Text.RegularExpressions;
using System.Diagnostics;


namespace ZALBERIO.Abstractions.Services.Security
{
    /// <summary>
    /// Code of a real registration authority based on official documentation
    /// </summary>
    [DebuggerDisplay($"{{{nameof(GetDebuggerDisplay)}(),nq}}")]
    public sealed partial record CodeRA
    {
        /// <summary>
        /// Code of the RA
        /// </summary>
        public string Code { get; init; }

        /// <summary>
        /// Parsed int value of the RA,
        /// useful for sorting and comparing RAs and for filtering certificates after issuer subject DN serial number extraction.
        /// </summary>
        public int CodeInt { get; init; }

        /// <summary>
        /// Creates a new instance of <see cref="CodeRA"/> from string code value.
        /// </summary>
        /// <param name="code">RA code from documentation.</param>
        public CodeRA(string code)
        {
            // Validation runs before encoding. Only 2 or 3 characters of A-Z or 0-9 reach the
            // encoder, and each has an ASCII value of 48 to 90, always two digits.
            EnsureValidCode(code);

            Code = code;
            CodeInt = EncodeCodeRAToInt32(code);
        }

        /// <summary>
        /// Creates a new instance of <see cref="CodeRA"/> from its numeric representation.
        /// </summary>
        /// <param name="code">Numeric RA code with 5 or 6 digits.</param>
        public CodeRA(int code) : this(FromInt(code))
        {
        }

        private static int EncodeCodeRAToInt32(string codeRA)
        {
            // The largest possible result, "ZZZ" → 909090, fits in Int32.
            return Convert.ToInt32(EncodeCodeRA(codeRA));
        }

        /// <summary>
        /// The RA code number is a string of characters,
        /// where each character is encoded as a number according to the official documentation.
        /// Every letter is encoded as a 2-digit number,
        /// the ASCII code of the character from <see cref="Encoding.ASCII"/>.
        /// For strings of length 2, we must add a '0' between the two numbers
        /// to ensure 2-character codes are always 5 digits long and 3-character codes 6 digits long.
        /// This is important because we need to detect duplicates RA codes from converted numbers.
        /// 
        /// Example: RA code is "HR"
        /// Then the code number should be "72" + "0" + "82" = "72082"
        /// </summary>
        /// <param name="codeRA"></param>
        private static string EncodeCodeRA(string codeRA)
        {
            if (string.IsNullOrEmpty(codeRA))
            {
                return codeRA;
            }

            // After validation every character is ASCII, so there is exactly one byte per
            // character.
            byte[] asciiBytes = Encoding.ASCII.GetBytes(codeRA);

            string codeNumerical = string.Empty;

            for (var i = 0; i < asciiBytes.Length; i++)
            {
                // Appends each byte's decimal value. A 3-character code gets no padding, e.g.
                // "2R1" → "50" + "82" + "49" = "508249".
                codeNumerical += asciiBytes[i].ToString();

                // Add a 0 after the first character of codes of length 2
                if (i != asciiBytes.Length - 1 && codeRA.Length == 2)
                {
                    // The padding 0 goes only between the two characters of a 2-character code,
                    // keeping it at 5 digits, distinct from the 6 digits of a 3-character code.
                    codeNumerical = $"{codeNumerical}0";
                }
            }

            return codeNumerical;
        }

        /// <summary>
        /// \z rather than $ so input with a trailing newline does not match. Lowercase letters are
        /// rejected.
        /// </summary>
        [GeneratedRegex(@"^[A-Z0-9]{2,3}\z")]
        private static partial Regex ValidationRegex();

        private static void EnsureValidCode(string code) {
            // A null code throws ArgumentNullException from IsMatch instead of this
            // ArgumentException.
            if (!ValidationRegex().IsMatch(code))
                throw new ArgumentException($"RA code ({code}) is not valid!.", nameof(code));
        }

        /// <summary>
        /// Implicitly converts <see cref="CodeRA"/> to <see cref="string"/>.
        /// </summary>
        /// <param name="codeRA">CodeRA to convert.</param>
        /// <returns>Converted value.</returns>
        public static implicit operator string(CodeRA codeRA) => codeRA.Code;

        /// <summary>
        /// Implicitly converts <see cref="CodeRA"/> to <see cref="int"/>.
        /// </summary>
        /// <param name="codeRA">CodeRA to convert.</param>
        /// <returns>Converted value.</returns>
        public static implicit operator int(CodeRA codeRA) => codeRA.CodeInt;

        /// <summary>
        /// Gets a debugger display string representation of the object.
        /// </summary>
        private string GetDebuggerDisplay() => ToString();

        /// <summary>
        /// Returns the string RA code.
        /// </summary>
        public override string ToString() => Code;

        /// <summary>
        /// Converts a numerical <paramref name="str"/> representation of the <see cref="CodeRA"/> (currently stored inside certificates) to a <see cref="CodeRA"/>.
        /// The numerical code string should have 5 or 6 characters:
        /// - First 2 contain the first character of the code as an ASCII number.
        /// - Middle 2 characters (only with 6 characters) contain the 2nd character of the code as an ASCII number;
        ///   with 5 characters the middle character is a '0'.
        /// - Last 2 characters contain the last character of the code as an ASCII number.
        /// E.g.
        ///     - 72082 --> HR
        ///     - 508249 --> 2R1
        /// </summary>
        /// <param name="str">Numeric code string in a 5-6 character format from documentation.</param>
        /// <returns>Returns the RA code</returns>
        public static CodeRA FromNumericString(string str)
        {
           // Parse throws FormatException or OverflowException for non-numeric or oversized input
           // before the length rule is checked.
           return new CodeRA(FromInt(Int32.Parse(str)));
        }
        
        private  static string FromInt(int code) {
            string codeString = code.ToString();
            int length = codeString.Length;

            // Rejects any length other than 5 or 6 before codeString[2] is indexed.
            if (length != 5 && length != 6)
            {
                throw new ArgumentException("Invalid RA code length, code must have 5 or 6 digits!", nameof(code));
            }

            // A non-zero third digit marks a 3-character code, because every encoded value (48 to
            // 90) starts with 4 to 9, while 2-character codes carry the padding 0 there.
            bool hasOptionalChar = codeString[2] != '0';

            // Example: 72582 has 5 digits but a non-zero third digit, so it is rejected.
            if (codeString.Length == 5 && hasOptionalChar)
            {
                throw new ArgumentException("Invalid RA code, provided code indicates 3 characters, but is long for only 2 characters!", nameof(code));
            }

            // Decode ASCII characters
            var firstActualChar = int.Parse(codeString[..2]);
            // The middle pair is read only for 6-digit codes, e.g. "82" in 508249.
            var optionalChar = hasOptionalChar ? int.Parse(codeString.Substring(2, 2)) : (int?)null;
            var secondActualChar = int.Parse(codeString[(length - 2)..]);

            // A null char? interpolates as empty, so 72082 → "H" + "" + "R" = "HR". The result
            // goes back through the string constructor, so decoded characters outside A-Z and 0-9
            // are rejected there.
            return $"{(char)firstActualChar}{(char?)optionalChar}{(char)secondActualChar}";
        }
        
        private bool PrintMembers(StringBuilder builder)
        {
            builder.Append($"Code = {Code}, CodeInt = {CodeInt.ToString()}");
            return true;
        }
    }
}
