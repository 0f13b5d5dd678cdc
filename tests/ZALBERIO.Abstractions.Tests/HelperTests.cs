/*
 * Unit tests for static helpers in the abstractions library. They cover the request-id rewrite
 * from a numeric RA code prefix to a letter code, and the address and person-name builders that
 * drop blank parts. They also feed each ValidationRegexes factory one accepted and one rejected
 * input.
 */
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Helpers;
using ZALBERIO.Abstractions.Models.Request;

namespace ZALBERIO.Abstractions.Tests;

public class RequestIdHelperTests
{
    /// <summary>
    /// Only the leading RA code digits are rewritten; the trailing part, 000123 and 000456 here, is
    /// carried over unchanged.
    /// </summary>
    [Theory]
    [InlineData("508249000123", "2R1000123")] // third digit not '0': six digits, three-letter code
    [InlineData("72082000456", "HR000456")]   // third digit '0': five digits, two-letter code
    public void Numeric_ra_code_prefix_becomes_the_letter_code(string requestId, string expected)
        => Assert.Equal(expected, RequestIdHelper.TransformFromNumericRaCode(requestId));

    [Fact]
    public void Bad_request_ids_throw()
    {
        Assert.Throws<ArgumentNullException>(() => RequestIdHelper.TransformFromNumericRaCode(null!));
        Assert.Throws<ArgumentException>(() => RequestIdHelper.TransformFromNumericRaCode("72082"));
        Assert.Throws<FormatException>(() => RequestIdHelper.TransformFromNumericRaCode("7208X123"));
        // 97 is 'a': lower case is not a valid RA code.
        Assert.Throws<ArgumentException>(() => RequestIdHelper.TransformFromNumericRaCode("972082123"));
    }
}

public class AddressStringBuilderTests
{
    /// <summary>
    /// A shared fixture with every part filled, so the two builders' outputs differ only in order
    /// and separators.
    /// </summary>
    private static readonly Address _address = new()
    {
        Street = "Main St", HouseNumber = "5", City = "Springfield", PostalCode = "12345", Country = "CZ"
    };

    [Fact]
    public void Full_string_joins_parts_in_order_and_skips_blank_ones()
    {
        Assert.Equal("Main St 5, Springfield, 12345, CZ", AddressStringBuilder.BuildFullString(_address));
        // Whitespace, null and empty parts are dropped together with their separators, so the
        // blank street leaves the house number first.
        Assert.Equal("5, Springfield", AddressStringBuilder.BuildFullString(" ", "5", "Springfield", null, ""));
        Assert.Equal("", AddressStringBuilder.BuildFullString(null!));
    }

    [Fact]
    public void Address_without_country_puts_postal_code_before_city()
        => Assert.Equal("Main St 5 12345, Springfield", AddressStringBuilder.BuildAddressWithoutCountry(_address));
}

public class PersonFullNameBuilderTests
{
    /// <summary>
    /// Titles before the name are joined with spaces and titles after it follow a comma. An
    /// after-title that already starts with ", " gets no second comma, as the third case shows.
    /// </summary>
    [Theory]
    [InlineData("Ing.", "Anna", "Lee", "Ph.D.", "Ing. Anna Lee, Ph.D.")]
    [InlineData(null, " ", "Lee", null, "Lee")]
    [InlineData("", "Anna", "Lee", ", CSc.", "Anna Lee, CSc.")]
    [InlineData(null, null, null, "Ph.D.", "Ph.D.")]
    public void Joins_titles_and_names_skipping_blank_parts(string? before, string? first, string? last, string? after, string expected)
        => Assert.Equal(expected, PersonFullNameBuilder.Build(before!, first!, last!, after!));
}

public class ValidationRegexesTests
{
    [Theory]
    [InlineData(nameof(ValidationRegexes.BirthDayReg), "01.02.1990", "1.2.1990")]
    [InlineData(nameof(ValidationRegexes.OnlyDigitsReg), "0123", "12a")]
    [InlineData(nameof(ValidationRegexes.EmailReg), "anna.lee@example.cz", "anna@example")]
    [InlineData(nameof(ValidationRegexes.PhoneReg), "+420123456789", "+42012345")]
    [InlineData(nameof(ValidationRegexes.HouseNumberReg), "123/45", "12345")]
    [InlineData(nameof(ValidationRegexes.HouseNumberReg), "123A", "123AB")]
    [InlineData(nameof(ValidationRegexes.PostalCodeReg), "123 45", "1234")]
    [InlineData(nameof(ValidationRegexes.VatReg), "CZ12345678", "CZ1234567")]
    [InlineData(nameof(ValidationRegexes.NcaIdReg), "CZNCA", " CZNCA")]
    [InlineData(nameof(ValidationRegexes.ChallengePasswordRegex), "abc1", "abc-1")]
    public void Accepts_the_documented_format_only(string regex, string valid, string invalid)
    {
        // Finds the public static method named through nameof and invokes it with no target or
        // arguments to get the compiled Regex.
        var reg = (System.Text.RegularExpressions.Regex)typeof(ValidationRegexes).GetMethod(regex)!.Invoke(null, null)!;
        Assert.Matches(reg, valid);
        Assert.DoesNotMatch(reg, invalid);
    }
}
