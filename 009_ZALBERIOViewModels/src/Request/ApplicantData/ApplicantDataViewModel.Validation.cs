/*
 * Keeps the applicant form's validation messages in _errors, keyed by property name. Validate
 * picks a check by that name, stores a returned message or removes the key when the result is
 * null, and then raises ErrorsChanged for the same name.
 */
using System.ComponentModel;
using ZALBERIO.Abstractions.Models.Request;

namespace ZALBERIO.ViewModels.Request.ApplicantData;

public partial class ApplicantDataViewModel
{
    /// <summary>
    /// Checks one property through the operator values validator and keeps at most one message per
    /// property in _errors. Nothing is checked while validations are off. The acting-on-behalf,
    /// NIA and PSD2 fields are required only while their section is shown, so hiding a section
    /// clears its errors on the next re-check. Properties without a rule keep their entry as is.
    /// </summary>
    private void Validate<T>(T value, string propertyName)
    {
        // With validation off, _errors keeps its entries and no ErrorsChanged is raised, so an
        // earlier message stays until the property is checked again with validation on.
        if (!ValidationsEnabled)
        {
            return;
        }

        string? error;
        // The cases match nameof of each property, so callers must pass exactly that name; a name
        // with no case returns at the default without touching _errors or raising ErrorsChanged.
        switch (propertyName)
        {
            case nameof(TitleBefore):
                // The as casts turn a value of any other type into null, so such a value is
                // checked as if it were empty.
                error = _v.ValidateTitleBefore(value as string);
                break;
            case nameof(TitleAfter):
                error = _v.ValidateTitleAfter(value as string);
                break;
            case nameof(FirstName):
                error = _v.ValidateFirstName(value as string);
                break;
            case nameof(LastName):
                error = _v.ValidateLastName(value as string);
                break;
            case nameof(SelectedPrimaryDocument):
                error = _v.ValidatePidType(value as PersonalIdentificationDocumentType?);
                break;
            case nameof(PrimaryDocumentIssuer):
                error = _v.ValidatePidIssuingCountry(value as string);
                break;
            case nameof(PrimaryDocumentNumber):
                error = _v.ValidatePidValue(value as string);
                break;
            case nameof(SecondaryDocument):
                error = _v.ValidateSecondaryIdentificationDocument(value as string);
                break;
            case nameof(BirthNumber):
                error = _v.ValidateBirthNumber(value as string);
                break;
            case nameof(Street):
                error = _v.ValidateStreet(value as string);
                break;
            case nameof(HouseNumber):
                error = _v.ValidateHouseNumber(value as string);
                break;
            case nameof(City):
                error = _v.ValidateCity(value as string);
                break;
            case nameof(ZipCode):
                error = _v.ValidatePostalCode(value as string);
                break;
            case nameof(Country):
                error = _v.ValidateCountry(value as string);
                break;
            case nameof(Email):
                error = _v.ValidateEmail(value as string);
                break;
            case nameof(PhoneNumber):
                error = _v.ValidatePhone(value as string);
                break;
            case nameof(ChallengePassword):
                error = _v.ValidateChallengePassword(value as string);
                break;
            case nameof(AobName):
                // The acting-on-behalf fields reuse the applicant's name, surname, document type
                // and document number checks, with AobDataAreExpanded passed as a second argument.
                error = _v.ValidateFirstName(value as string, AobDataAreExpanded);
                break;
            case nameof(AobSurname):
                error = _v.ValidateLastName(value as string, AobDataAreExpanded);
                break;
            case nameof(AobFullAddress):
                error = _v.ValidateFullAddress(value as string, AobDataAreExpanded);
                break;
            case nameof(AobPidType):
                error = _v.ValidatePidType(value as PersonalIdentificationDocumentType?, AobDataAreExpanded);
                break;
            case nameof(AobPidNumber):
                error = _v.ValidatePidValue(value as string, AobDataAreExpanded);
                break;
            case nameof(NiaDocumentNumber):
                error = _v.ValidateNiaPidValue(value as string, NiaDataAreVisible);
                break;
            case nameof(PscaNcaName):
                // The PSD2 fields test Psd2IsVisible here instead of passing it on, and a hidden
                // section yields a null error.
                error = Psd2IsVisible ? _v.ValidatePsd2NcaName(value as string) : null;
                break;
            case nameof(Psd2NcaCode):
                error = Psd2IsVisible ? _v.ValidatePsd2NcaCode(value as string) : null;
                break;
            default:
                return;
        }

        if (error is null)
        {
            // Removing a key that is absent changes nothing, so a valid value on a property with
            // no message only raises the event.
            _errors.Remove(propertyName);
        }
        else
        {
            _errors[propertyName] = error;
        }

        // Raised after the entry is added or removed, so the view reads the new state.
        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
    }
}
