/*
 * Length limits for user-entered fields such as names, identity documents, address, contact,
 * challenge password, certificate serial and company data. Each limit is a plain int with no
 * initializer, so any entry missing from the configuration is zero.
 */
namespace ZALBERIO.Abstractions.Models.Configuration;

public class UserInputMaxLengthLimitOptions
{
    public int NameMax { get; set; }
    public int SurnameMax { get; set; }
    public int TitleBeforeMax { get; set; }
    public int TitleAfterMax { get; set; }
    public int PidTypeMax { get; set; }
    public int PidNumberMax { get; set; }
    public int SecondaryDocumentMax { get; set; }
    public int OtherDocumentMax { get; set; }
    /// <summary>
    /// Birth number and challenge password are the only fields with a minimum as well as a maximum.
    /// </summary>
    public int BirthNumberMin { get; set; }
    public int BirthNumberMax { get; set; }
    public int StreetMax { get; set; }
    public int StreetNumberMax { get; set; }
    public int CityMax { get; set; }
    public int ZipCodeMax { get; set; }
    public int CountryMax { get; set; }
    public int FullAddressMax { get; set; }
    public int EmailMax { get; set; }
    public int PhoneNumberMax { get; set; }
    public int ChallengePasswordMax { get; set; }
    /// <summary>
    /// Nothing here keeps the minimum at or below ChallengePasswordMax; both values are kept as
    /// configured.
    /// </summary>
    public int ChallengePasswordMin { get; set; }
    /// <summary>
    /// Uses a MaxLength suffix where the other limits use Max; the name is kept as it stands.
    /// </summary>
    public int CertSerialNumberMaxLength { get; set; }
    public int CompanyNameMax { get; set; }
    public int CompanyCinNumberMax { get; set; }
    public int CompanyVatNumberMax { get; set; }
    public int IdpPidMax { get; set; }
}
