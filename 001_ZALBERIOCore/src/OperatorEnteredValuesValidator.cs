/*
 * Checks operator-entered request data field by field and returns localized error messages instead
 * of throwing. ValidateModel walks the applicant, organization and Psd2 sections in order, and
 * each section helper feeds its single-field validators into one shared dictionary through
 * AddNotNull. A field validator returns null when the value passes and a localized message from
 * its first failing check when it does not. Keys are the dot-joined section and property names, so
 * each error can be traced back to its field. The public single-field validators can also be
 * called on their own with an isRequired or similar flag.
 */
using System.Globalization;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Guard;
using Microsoft.Extensions.Options;

namespace ZALBERIO.Core;

/// <summary>
/// Stateless apart from the localizer and the length limits, so one instance can validate any
/// number of requests; every limit comparison reads from the options snapshot taken in the
/// constructor.
/// </summary>
public class OperatorEnteredValuesValidator(
    IStringLocalizer stringLocalizer,
    IOptions<UserInputMaxLengthLimitOptions> userInputLimitsOptions) : IOperatorEnteredValuesValidator
{
    private readonly IStringLocalizer _stringLocalizer = stringLocalizer;
    /// <summary>
    /// The options value is read once here, so all later calls use the limits that were present at
    /// construction.
    /// </summary>
    private readonly UserInputMaxLengthLimitOptions _userInputLimitsOptions = userInputLimitsOptions.Value;

    /// <summary>
    /// Collects every failing field rather than stopping at the first one; an empty dictionary
    /// means the whole model passed.
    /// </summary>
    public Dictionary<string, string> ValidateModel(RequestModel requestModel)
    {
        var dict = new Dictionary<string, string>();

        // Each section helper first passes its object to ThrowHelper.EnsureNotNull before reading
        // any property from it.
        ValidateApplicantInfo(requestModel.ApplicantInfo, dict);
        ValidateOrganizationInfo(requestModel.OrganizationInfo, dict);
        ValidatePsd2Attributes(requestModel.Psd2Attributes, dict);

        return dict;
    }

    private void ValidateApplicantInfo(Applicant applicant, Dictionary<string, string> dict)
    {
        ThrowHelper.EnsureNotNull(applicant);

        // Keys are built from nameof, so this entry is stored as "applicant.TitleBefore".
        dict.AddNotNull(ValidateTitleBefore(applicant.TitleBefore), nameof(applicant), nameof(applicant.TitleBefore));
        dict.AddNotNull(ValidateTitleAfter(applicant.TitleAfter), nameof(applicant), nameof(applicant.TitleAfter));

        // First and last name are always validated as required here, whatever the defaults of the
        // public methods.
        dict.AddNotNull(ValidateFirstName(applicant.FirstName, true), nameof(applicant), nameof(applicant.FirstName));
        dict.AddNotNull(ValidateLastName(applicant.LastName, true), nameof(applicant), nameof(applicant.LastName));
        dict.AddNotNull(ValidateBirthNumber(applicant.BirthNumber), nameof(applicant), nameof(applicant.BirthNumber));
        dict.AddNotNull(ValidateEmail(applicant.Email), nameof(applicant), nameof(applicant.Email));
        dict.AddNotNull(ValidatePhone(applicant.Phone), nameof(applicant), nameof(applicant.Phone));
        // Passing the section name as prefix keeps the two address validations apart: applicant
        // fields become "applicant.address.Street" and organization fields
        // "legalEntity.address.Street", so AddNotNull never sees the same key twice.
        ValidateAddress(applicant.Address, dict, nameof(applicant));
        ValidatePrimaryIdentificationDocument(applicant.PrimaryIdentificationDocument, dict);
    }

    /// <summary>
    /// With the default empty prefix, string.Join still adds the separator, which gives keys such
    /// as ".address.City".
    /// </summary>
    private void ValidateAddress(Address address, Dictionary<string, string> dict, string prefix = "")
    {
        ThrowHelper.EnsureNotNull(address);

        dict.AddNotNull(ValidateStreet(address.Street), prefix, nameof(address), nameof(address.Street));
        dict.AddNotNull(ValidateHouseNumber(address.HouseNumber), prefix, nameof(address), nameof(address.HouseNumber));
        dict.AddNotNull(ValidateCity(address.City), prefix, nameof(address), nameof(address.City));
        dict.AddNotNull(ValidatePostalCode(address.PostalCode), prefix, nameof(address), nameof(address.PostalCode));
        dict.AddNotNull(ValidateCountry(address.Country), prefix, nameof(address), nameof(address.Country));
    }

    private void ValidatePrimaryIdentificationDocument(PersonalIdentificationDocument? pid, Dictionary<string, string> dict)
    {
        ThrowHelper.EnsureNotNull(pid);

        // Keys here start with "pid" and are not nested under "applicant", for example
        // "pid.Value".
        dict.AddNotNull(ValidatePidValue(pid.Value, true), nameof(pid), nameof(pid.Value));
        // Passing true selects the "not selected" message key rather than the field-required key
        // when the country is empty.
        dict.AddNotNull(ValidatePidIssuingCountry(pid.IssuingCountry, true), nameof(pid), nameof(pid.IssuingCountry));
    }

    private void ValidateOrganizationInfo(LegalEntity legalEntity, Dictionary<string, string> dict)
    {
        ThrowHelper.EnsureNotNull(legalEntity);

        dict.AddNotNull(ValidateOrgName(legalEntity.Name), nameof(legalEntity), nameof(legalEntity.Name));
        dict.AddNotNull(ValidateOrgCinNumber(legalEntity.CinNumber), nameof(legalEntity), nameof(legalEntity.CinNumber));
        dict.AddNotNull(ValidateOrgVatNumber(legalEntity.VatNumber), nameof(legalEntity), nameof(legalEntity.VatNumber));
        dict.AddNotNull(ValidateOrgCountry(legalEntity.Country), nameof(legalEntity), nameof(legalEntity.Country));
        ValidateAddress(legalEntity.Address, dict, nameof(legalEntity));
    }

    private void ValidatePsd2Attributes(Psd2 psd2, Dictionary<string, string> dict)
    {
        ThrowHelper.EnsureNotNull(psd2);

        dict.AddNotNull(ValidatePsd2NcaName(psd2.NcaName), nameof(psd2), nameof(psd2.NcaName));
        dict.AddNotNull(ValidatePsd2NcaCode(psd2.NcaCode), nameof(psd2), nameof(psd2.NcaCode));
    }

    public string? ValidateTitleBefore(string? titleBefore)
    {
        // A null title skips the comparison through the null-conditional operator, so titles are
        // optional and only their length is checked.
        if (titleBefore?.Length > _userInputLimitsOptions.TitleBeforeMax)
        {
            return _stringLocalizer["TitleBeforeAttribute_Long"];
        }
        return null;
    }

    public string? ValidateTitleAfter(string? titleAfter)
    {
        if (titleAfter?.Length > _userInputLimitsOptions.TitleAfterMax)
        {
            return _stringLocalizer["TitleAfterAttribute_Long"];
        }
        return null;
    }

    public string? ValidateFirstName(string? firstName, bool isRequired = true)
    {
        // When the value is empty and not required, it passes; when it is empty and required, it
        // falls through to the required message below.
        if (firstName.IsNullOrEmpty() && !isRequired)
        {
            return null;
        }

        if (firstName.IsNullOrEmpty())
        {
            return _stringLocalizer["FirstNameAttribute_FieldIsRequired"];
        }

        if (firstName.Length > _userInputLimitsOptions.NameMax)
        {
            return _stringLocalizer["FirstNameAttribute_Long"];
        }

        return null;
    }

    public string? ValidateLastName(string? lastName, bool isRequired = true)
    {
        if (lastName.IsNullOrEmpty() && !isRequired)
        {
            return null;
        }

        if (lastName.IsNullOrEmpty())
        {
            return _stringLocalizer["LastNameAttribute_FieldIsRequired"];
        }

        if (lastName.Length > _userInputLimitsOptions.SurnameMax)
        {
            return _stringLocalizer["LastNameAttribute_Long"];
        }

        return null;
    }

    /// <summary>
    /// Accepts either a date string or a digit-only number of 9 or 10 characters; the date
    /// interpretation is tried first.
    /// </summary>
    public string? ValidateBirthNumber(string? birthNumber)
    {
        if (string.IsNullOrWhiteSpace(birthNumber))
        {
            return _stringLocalizer["BirthNumberOrDayAttribute_FieldIsRequired"];
        }

        // The cs-CZ culture fixes the day.month.year order for the parse. A value that parses must
        // also match BirthDayReg and must not lie after the current local time.
        if (DateTime.TryParse(birthNumber, CultureInfo.GetCultureInfo("cs-CZ"), DateTimeStyles.None, out var date))
        {
            if (!ValidationRegexes.BirthDayReg().IsMatch(birthNumber))
            {
                return _stringLocalizer["BirthNumberOrDayAttribute_BirthDateWrongFormat"];
            }
            if (date > DateTime.Now)
            {
                return _stringLocalizer["BirthNumberOrDayAttribute_BirthDateFuture"];
            }
        }
        else
        {
            // This branch runs only for values that did not parse as a date, so the digit check
            // comes before the length and numeric steps.
            if (!ValidationRegexes.OnlyDigitsReg().IsMatch(birthNumber))
            {
                return _stringLocalizer["OnlyDigitsAttribute_OnlyDigits"];
            }

            // Only the two configured lengths are accepted; BirthNumberMin is taken as the
            // 9-character form by the checks below.
            if (birthNumber.Length != _userInputLimitsOptions.BirthNumberMax && birthNumber.Length != _userInputLimitsOptions.BirthNumberMin)
            {
                return _stringLocalizer["BirthNumberOrDayAttribute_9Or10CharsAllowedOnly"];
            }

            // The first two digits give a two-digit year, and int.Parse cannot fail here because
            // the string is already known to be all digits.
            var year = int.Parse(birthNumber[..2]);
            if (birthNumber.Length == _userInputLimitsOptions.BirthNumberMin)
            {
                if (birthNumber.EndsWith("000"))
                {
                    return _stringLocalizer["BirthNumberOrDayAttribute_000EndForbidden"];
                }

                // For the short form a value above 53 maps to the 1800s and any other to the
                // 1900s: "54" gives 1854 and "53" gives 1953. A short form ending in "000" is
                // rejected before this mapping.
                year += year > 53 ? 1800 : 1900;
            }
            else
            {
                // For the long form the split moves up by a century: "54" gives 1954 and "05"
                // gives 2005, which is then checked against the current year.
                year += year > 53 ? 1900 : 2000;
            }

            if (year > DateTime.Now.Year)
            {
                return _stringLocalizer["BirthNumberOrDayAttribute_YearInFuture"];
            }

            // Digits three and four are the month. Values above 50 lose 50 and values between 21
            // and 50 lose 20, so 62 becomes 12 and 25 becomes 5, while 15 stays 15 and is rejected
            // below.
            var month = int.Parse(birthNumber.Substring(2, 2));
            if (month > 50)
            {
                month -= 50;
            }
            else if (month > 20)
            {
                month -= 20;
            }

            if (month > 12)
            {
                return _stringLocalizer["BirthNumberOrDayAttribute_InvalidMonth"];
            }

            // Digits five and six are the day, and values above 40 lose 40: 45 becomes 5, and 35
            // stays 35 and fails the range check.
            var day = int.Parse(birthNumber.Substring(4, 2));
            if (day > 40)
            {
                day -= 40;
            }

            if (day > 31)
            {
                return _stringLocalizer["BirthNumberOrDayAttribute_InvalidDay"];
            }

            // Rebuilding the date as day.month.year and parsing it with cs-CZ catches combinations
            // that pass the range checks but do not exist on the calendar, such as 31.2 or a month
            // of 0.
            if (!DateTime.TryParse($"{day}.{month}.{year}", CultureInfo.GetCultureInfo("cs-CZ"), DateTimeStyles.None, out _))
            {
                return _stringLocalizer["BirthNumberOrDayAttribute_InvalidDate"];
            }


            // All ten digits fit in UInt64, so the parse cannot overflow. Only the 10-character
            // form must be divisible by 11: for example 1000000000 leaves a remainder of 10 and
            // fails.
            var bx = UInt64.Parse(birthNumber);
            if (birthNumber.Length == 10 && (bx % 11) != 0)
            {
                return _stringLocalizer["BirthNumberOrDayAttribute_NumNotDivisibleBy11"];
            }
        }

        return null;
    }

    public string? ValidateEmail(string? email)
    {
        if (email.IsNullOrEmpty())
        {
            return _stringLocalizer["EmailAttribute_FieldIsRequired"];
        }

        if (email.Length > _userInputLimitsOptions.EmailMax)
        {
            // The localized message works as a format string, and the configured maximum is placed
            // into it.
            return String.Format(_stringLocalizer["EmailAttribute_Long"], _userInputLimitsOptions.EmailMax);
        }

        if (!ValidationRegexes.EmailReg().IsMatch(email))
        {
            return _stringLocalizer["EmailAttribute_InvalidValue"];
        }

        return null;
    }

    public string? ValidatePhone(string? phone)
    {
        // Phone is optional: an empty value passes, and only a filled value is checked for length
        // and pattern.
        if (phone.IsNullOrEmpty())
        {
            return null;
        }

        if (phone.Length > _userInputLimitsOptions.PhoneNumberMax)
        {
            return String.Format(_stringLocalizer["PhoneAttribute_Long"], _userInputLimitsOptions.PhoneNumberMax);
        }

        // The length check runs before the regex, so an overlong value gets the length message
        // even if its format is also wrong.
        if (!ValidationRegexes.PhoneReg().IsMatch(phone))
        {
            return _stringLocalizer["PhoneAttribute_InvalidValue"];
        }

        return null;
    }

    public string? ValidateStreet(string? street)
    {
        if (street.IsNullOrEmpty())
        {
            return _stringLocalizer["StreetAttribute_FieldIsRequired"];
        }

        if (street.Length > _userInputLimitsOptions.StreetMax)
        {
            return _stringLocalizer["StreetAttribute_Long"];
        }

        return null;
    }

    public string? ValidateHouseNumber(string? houseNumber)
    {
        if (houseNumber.IsNullOrEmpty())
        {
            return _stringLocalizer["HouseNumberAttribute_FieldIsRequired"];
        }

        if (houseNumber.Length > _userInputLimitsOptions.StreetNumberMax)
        {
            return _stringLocalizer["HouseNumberAttribute_Long"];
        }

        return null;
    }

    public string? ValidateCity(string? city)
    {
        if (city.IsNullOrEmpty())
        {
            return _stringLocalizer["CityAttribute_FieldIsRequired"];
        }

        if (city.Length > _userInputLimitsOptions.CityMax)
        {
            return _stringLocalizer["CityAttribute_Long"];
        }

        return null;
    }

    public string? ValidatePostalCode(string? postalCode)
    {
        if (postalCode.IsNullOrEmpty())
        {
            return _stringLocalizer["PostalCodeAttribute_FieldIsRequired"];
        }

        if (postalCode.Length > _userInputLimitsOptions.ZipCodeMax)
        {
            return _stringLocalizer["PostalCodeAttribute_Long"];
        }

        return null;
    }

    public string? ValidateCountry(string? country)
    {
        if (country.IsNullOrEmpty())
        {
            return _stringLocalizer["CountryAttribute_FieldIsRequired"];
        }

        if (country.Length > _userInputLimitsOptions.CountryMax)
        {
            return _stringLocalizer["CountryAttribute_Long"];
        }

        return null;
    }

    /// <summary>
    /// Not called by ValidateModel; it is offered for callers that take the address as one string.
    /// </summary>
    public string? ValidateFullAddress(string? fullAddress, bool isRequired = true)
    {
        if (fullAddress.IsNullOrEmpty() && !isRequired)
        {
            return null;
        }

        if (fullAddress.IsNullOrEmpty())
        {
            return _stringLocalizer["FullAddressAttribute_FieldIsRequired"];
        }

        if (fullAddress.Length > _userInputLimitsOptions.FullAddressMax)
        {
            return _stringLocalizer["FullAddressAttribute_Long"];
        }

        return null;
    }

    /// <summary>
    /// This overload checks only presence, so a document type that is not required always passes.
    /// </summary>
    public string? ValidatePidType(PersonalIdentificationDocumentType? docType, bool isRequired = true)
    {
        if (docType == null)
        {
            if (isRequired)
            {
                return _stringLocalizer["PidTypeAttribute_FieldIsRequired"];
            }
        }

        return null;
    }

    /// <summary>
    /// The string overload follows the same rule as the enum overload, with an empty string counted
    /// the same as null.
    /// </summary>
    public string? ValidatePidType(string? docType, bool isRequired = true)
    {
        if (docType.IsNullOrEmpty())
        {
            if (isRequired)
            {
                return _stringLocalizer["PidTypeAttribute_FieldIsRequired"];
            }
        }

        return null;
    }

    public string? ValidatePidValue(string? value, bool isRequired = true)
    {
        if (value.IsNullOrEmpty() && !isRequired)
        {
            return null;
        }

        if (value.IsNullOrEmpty())
        {
            return _stringLocalizer["PidValueAttribute_FieldIsRequired"];
        }

        if (value.Length > _userInputLimitsOptions.PidNumberMax)
        {
            return _stringLocalizer["PidValueAttribute_Long"];
        }

        return null;
    }

    /// <summary>
    /// Same checks as ValidatePidValue, but the length is compared against IdpPidMax instead of
    /// PidNumberMax.
    /// </summary>
    public string? ValidateNiaPidValue(string? value, bool isRequired = true)
    {
        if (value.IsNullOrEmpty() && !isRequired)
        {
            return null;
        }

        if (value.IsNullOrEmpty())
        {
            return _stringLocalizer["PidValueAttribute_FieldIsRequired"];
        }

        if (value.Length > _userInputLimitsOptions.IdpPidMax)
        {
            return _stringLocalizer["PidValueAttribute_Long"];
        }

        return null;
    }

    /// <summary>
    /// The flag changes only which message is returned for an empty value; the length rule is the
    /// same in both cases.
    /// </summary>
    public string? ValidatePidIssuingCountry(string? issuingCountry, bool validateAsSelectable = true)
    {
        if (issuingCountry.IsNullOrEmpty())
        {
            return _stringLocalizer[validateAsSelectable ? "PidIssuingCountryNotSelected" : "PidIssuingCountryAttribute_FieldIsRequired"];
        }

        if (issuingCountry.Length > _userInputLimitsOptions.CountryMax)
        {
            return _stringLocalizer["PidIssuingCountryAttribute_Long"];
        }

        return null;
    }

    /// <summary>
    /// The logic is inverted compared with the other validators: any non-empty value passes, and
    /// only an empty one returns the required message.
    /// </summary>
    public string? ValidateSecondaryIdentificationDocument(string? secondaryDocument)
    {
        if (!secondaryDocument.IsNullOrEmpty())
        {
            return null;
        }

        return _stringLocalizer["SecondaryIdentificationDocument_FieldIsRequired"];
    }

    public string? ValidateOrgName(string? name)
    {
        if (name.IsNullOrEmpty())
        {
            return _stringLocalizer["OrgNameAttribute_FieldIsRequired"];
        }

        if (name.Length > _userInputLimitsOptions.CompanyNameMax)
        {
            return _stringLocalizer["OrgNameAttribute_Long"];
        }

        return null;
    }

    /// <summary>
    /// Only presence and length are checked here; the content of the value is not inspected.
    /// </summary>
    public string? ValidateOrgCinNumber(string? cinNumber)
    {
        if (cinNumber.IsNullOrEmpty())
        {
            return _stringLocalizer["CinAttribute_FieldIsRequired"];
        }

        if (cinNumber.Length > _userInputLimitsOptions.CompanyCinNumberMax)
        {
            return _stringLocalizer["CinAttribute_Long"];
        }

        return null;
    }

    public string? ValidateOrgVatNumber(string? vatNumber)
    {
        if (vatNumber.IsNullOrEmpty())
        {
            return _stringLocalizer["VatAttribute_FieldIsRequired"];
        }

        if (vatNumber.Length > _userInputLimitsOptions.CompanyVatNumberMax)
        {
            return _stringLocalizer["VatAttribute_Long"];
        }

        return null;
    }

    public string? ValidateOrgCountry(string? country)
    {
        if (country.IsNullOrEmpty())
        {
            return _stringLocalizer["OrgCountryAttribute_FieldIsRequired"];
        }

        if (country.Length > _userInputLimitsOptions.CountryMax)
        {
            return _stringLocalizer["OrgCountryAttribute_Long"];
        }

        return null;
    }

    /// <summary>
    /// Only presence is checked for the name; the code value is the one checked against a pattern.
    /// </summary>
    public string? ValidatePsd2NcaName(string? ncaName)
    {
        if (ncaName.IsNullOrEmpty())
        {
            return _stringLocalizer["Psd2NcaNameAttribute_FieldIsRequired"];
        }

        return null;
    }

    public string? ValidatePsd2NcaCode(string? ncaCode)
    {
        if (ncaCode.IsNullOrEmpty())
        {
            return _stringLocalizer["Psd2NcaCodeAttribute_FieldIsRequired"];
        }

        // A code reaches the NcaIdReg pattern only after the empty check has passed.
        if (!ValidationRegexes.NcaIdReg().IsMatch(ncaCode))
        {
            return _stringLocalizer["Psd2NcaNameAttribute_InvalidValue"];
        }

        return null;
    }

    /// <summary>
    /// The checks run in a fixed order: empty, then minimum length, then maximum length, then
    /// pattern, so the first rule that fails decides the message.
    /// </summary>
    public string? ValidateChallengePassword(string? challengePassword, bool isRequired = true)
    {
        if (challengePassword.IsNullOrEmpty())
        {
            if (isRequired)
            {
                return _stringLocalizer["ChallengePasswordAttribute_FieldIsRequired"];
            }
            return null;
        }

        if (challengePassword.Length < _userInputLimitsOptions.ChallengePasswordMin)
        {
            return _stringLocalizer["ChallengePasswordAttribute_Short"];
        }

        if (challengePassword.Length > _userInputLimitsOptions.ChallengePasswordMax)
        {
            return _stringLocalizer["ChallengePasswordAttribute_Long"];
        }

        if (!ValidationRegexes.ChallengePasswordRegex().IsMatch(challengePassword))
        {
            return _stringLocalizer["ChallengePasswordAttribute_InvalidValue"];
        }

        return null;
    }

    /// <summary>
    /// The message is returned whenever the value is null, without reading isRequired.
    /// </summary>
    public string? ValidateMpsv(bool? mpsv, bool isRequired = true)
    {
        if (mpsv == null)
        {
            return _stringLocalizer["MpsvAttribute_FieldIsRequired"];
        }
        return null;
    }

    /// <summary>
    /// A serial number is valid either as plain decimal digits or as "0x" followed by hexadecimal
    /// digits that fit in UInt64.
    /// </summary>
    public string? ValidateCertificateSerialNumber(string? sn, bool isRequired = true)
    {
        if (sn.IsNullOrEmpty())
        {
            if (isRequired)
            {
                return _stringLocalizer["SerialNumber_FieldIsRequired"];
            }
            return null;
        }

        // A value without the "0x" prefix must be digits only; for example "1F" fails here.
        if (!sn.StartsWith("0x") && !ValidationRegexes.OnlyDigitsReg().IsMatch(sn))
        {
            return _stringLocalizer["SerialNumber_InvalidFormat"];
        }

        // The prefix is stripped before the hex parse: "0x1F" parses and passes, while "0xZZ" or a
        // value longer than 16 hex digits fails.
        if (sn.StartsWith("0x") && !UInt64.TryParse(sn.Replace("0x", ""), System.Globalization.NumberStyles.HexNumber, null, out _))
        {
            return _stringLocalizer["SerialNumber_InvalidFormat"];
        }

        return null;
    }

    public string? ValidateRequestAcceptanceTime(DateTime? value)
    {
        if (value == null)
        {
            return _stringLocalizer["RequestAcceptanceTime_FieldIsRequired"];
        }
        return null;
    }
}

internal static class DictionaryExtensions
{
    /// <summary>
    /// Null means the field passed, so nothing is added. A non-null message is stored under the
    /// keys joined with dots.
    /// </summary>
    public static void AddNotNull(this Dictionary<string, string> dict, string? value, params string[] keys)
    {
        if (value == null) return;

        var combinedKey = string.Join('.', keys);
        // Dictionary.Add throws ArgumentException when the key already exists, so each field must
        // produce a key that is unique within one validation run.
        dict.Add(combinedKey, value);
    }
}
