/*
 * Declares field-by-field checks on values an operator types in, each returning a string, plus one
 * whole-model check returning a string-to-string dictionary.
 */
using System;
using System.Collections.Generic;
using ZALBERIO.Abstractions.Models.Request;

namespace ZALBERIO.Abstractions;
public interface IOperatorEnteredValuesValidator
{
    /// <summary>
    /// Covers a whole RequestModel in one call; the result maps string keys to string values,
    /// unlike the single-field methods below.
    /// </summary>
    Dictionary<string, string> ValidateModel(RequestModel requestModel);
    string ValidateTitleBefore(string titleBefore);
    string ValidateTitleAfter(string titleAfter);
    string ValidateFirstName(string firstName, bool isRequired = true);
    string ValidateLastName(string lastName, bool isRequired = true);
    string ValidateBirthNumber(string birthNumber);
    string ValidateEmail(string email);
    string ValidatePhone(string phone);
    string ValidateStreet(string street);
    string ValidateHouseNumber(string houseNumber);
    string ValidateCity(string city);
    string ValidatePostalCode(string postalCode);
    string ValidateCountry(string country);
    string ValidateFullAddress(string fullAddress, bool isRequired = true);
    /// <summary>
    /// Two overloads: one takes the nullable enum, so an unset type can be passed; the other takes
    /// the raw string as entered.
    /// </summary>
    string ValidatePidType(PersonalIdentificationDocumentType? docType, bool isRequired = true);
    string ValidatePidType(string docType, bool isRequired = true);
    string ValidatePidValue(string value, bool isRequired = true);
    /// <summary>
    /// Unlike the others, the flag here is validateAsSelectable; it also defaults to true.
    /// </summary>
    string ValidatePidIssuingCountry(string issuingCountry, bool validateAsSelectable = true);
    string ValidateSecondaryIdentificationDocument(string secondaryDocument);
    string ValidateOrgName(string name);
    string ValidateOrgCinNumber(string cinNumber);
    string ValidateOrgVatNumber(string vatNumber);
    string ValidateOrgCountry(string country);
    string ValidatePsd2NcaName(string ncaName);
    string ValidatePsd2NcaCode(string ncaCode);
    string ValidateChallengePassword(string challengePassword, bool isRequired = true);
    string ValidateMpsv(bool? mpsv, bool isRequired = true);
    string ValidateNiaPidValue(string value, bool isRequired = true);
    string ValidateCertificateSerialNumber(string sn, bool isRequired = true);
    /// <summary>
    /// Takes a nullable DateTime, so an unset time can be passed.
    /// </summary>
    string ValidateRequestAcceptanceTime(DateTime? value);
}
