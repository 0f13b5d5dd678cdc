using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Guard;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;

namespace ZALBERIO.ViewModels.Dialogs.LoadApplicantFromCa
{
    /// <summary>
    /// ViewModel used for Client identification via official document.
    /// This form is used only for <see cref="Screens.EnterOperatorFilledDataDialog"/> dialog,
    /// when the operator connects to CA via NIA when the certificates is required.
    /// It means <see cref="DocumentType"/> <see cref="DocumentIssuer"/> and <see cref="DocumentNumber"/> are required to construct pid_encoded.
    /// These could be found on ID cards or other official document.
    /// </summary>
    public class FillDataViewModel : ObservableObject, INotifyDataErrorInfo
    {
        private readonly IFileProvider _fileProvider;
        private readonly IOperatorEnteredValuesValidator _validator;

        private LocalizableValue<PersonalIdentificationDocumentType> _documentType;
        private LocalizableValue<string> _documentIssuer;
        private string _documentNumber;

        private readonly Dictionary<string, string> _errors = new();

        private bool _validationsEnabled = true;

        /// <summary>
        /// Design-time constructor: _fileProvider and _validator stay null, and the countries are a
        /// fixed sample instead of the data file.
        /// </summary>
        public FillDataViewModel()
        {
            ThrowHelper.EnsureDesignTime();

            DocumentTypes = LocalizableValue.FromEnum<PersonalIdentificationDocumentType>();
            // Assumes the enum yields at least one value. The field is set directly, so no change
            // notification or validation runs.
            _documentType = DocumentTypes[0];

            Countries = LocalizableValue.FromStrings(["CZ", "SK", "GB"], "Country_");

            CancelCommand = new RelayCommand(() => { });
            SearchCommand = new RelayCommand(() => { });

            // Keep this last. It clears errors and turns Validate into a no-op, so the null
            // _validator is never reached.
            ValidationsEnabled = false;
        }

        public FillDataViewModel(IFileProvider fileProvider, IOperatorEnteredValuesValidator validator)
        {
            _fileProvider = fileProvider;
            _validator = validator;

            DocumentTypes = LocalizableValue.FromEnum<PersonalIdentificationDocumentType>();
            _documentType = DocumentTypes[0];

            // The file is decoded as UTF-8 and split into lines, whatever their line endings, with
            // blank lines dropped.
            string[] countries = Encoding.UTF8.GetString(_fileProvider.ReadFile(KnownDataFile.Countries)).ReplaceLineEndings().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries); //load Countries from the file.
            Countries = LocalizableValue.FromStrings(countries, "Country_");
        }

        public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;

        /// <summary>
        /// List of all supported <see cref="PersonalIdentificationDocumentType"/> for PID file search.
        /// </summary>
        public LocalizableValue<PersonalIdentificationDocumentType>[] DocumentTypes { get; }

        /// <summary>
        /// Select type of document from <see cref="DocumentTypes"/>.
        /// </summary>
        public LocalizableValue<PersonalIdentificationDocumentType> DocumentType
        {
            get => _documentType;
            // Plain SetProperty: the document type is never validated.
            set => SetProperty(ref _documentType, value);
        }

        /// <summary>
        /// List of all <see cref="Countries"/>
        /// </summary>
        public LocalizableValue<string>[] Countries { get; }

        /// <summary>
        /// Two-letter ISO code that represents <see cref="Countries"/>
        /// </summary>
        public LocalizableValue<string> DocumentIssuer
        {
            get => _documentIssuer;
            set => SetPropertyWithValidation(ref _documentIssuer, value);
        }

        /// <summary>
        /// Alphanumeric token (Approximately 10 characters in length) that uniquely identifies the documents to ensure that personally identifiable data can be correctly linked with the correct documents.
        /// </summary>
        public string DocumentNumber
        {
            get => _documentNumber;
            set => SetPropertyWithValidation(ref _documentNumber, value);
        }

        /// <summary>
        /// View will enable validations during binding after enter <see cref="SearchCommand"/> command.
        /// It means that validator will be trigger during read data from View to <see cref="FillDataViewModel"/>
        /// the exception has been cached and the destination value is not been set.
        /// </summary>
        public bool ValidationsEnabled
        {
            get => _validationsEnabled;
            set
            {
                // Turning validation back on does not re-check current values. Errors appear only
                // on the next set or IsValid call.
                _validationsEnabled = value;
                if (!value)
                {
                    _errors.Clear();
                    // A null property name tells bindings that errors for all properties may have
                    // changed.
                    ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(null));
                }
            }
        }

        /// <summary>
        /// Cancel Searching before will be start.
        /// </summary>
        public ICommand CancelCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Search Command for PID file from data given by operator.
        /// </summary>
        public ICommand SearchCommand
        {
            get;
            set;
        }

        #region INotifyDataErrorInfo

        /// <inheritdoc />
        public bool HasErrors => _errors.Count != 0;

        /// <inheritdoc />
        public IEnumerable GetErrors(string? propertyName)
        {
            // Only per-property errors are stored, so a null name (entity-level) always yields
            // nothing.
            if (propertyName == null || !HasErrors)
            {
                return Array.Empty<string>();
            }

            if (!_errors.TryGetValue(propertyName, out var error))
            {
                return Array.Empty<string>();
            }

            return new[]
            {
                error
            };
        }

        #endregion

        #region Validators

        /// <summary>
        /// Only DocumentNumber and DocumentIssuer have rules. Any other name gets a null error,
        /// which removes its entry, and the event is still raised.
        /// </summary>
        private void Validate(string? value, [CallerMemberName] string property = "")
        {
            if (!ValidationsEnabled)
            {
                return;
            }

            string? error = null;
            switch (property)
            {
                case nameof(DocumentNumber):
                    error = _validator.ValidatePidValue(value, true);
                    break;
                case nameof(DocumentIssuer):
                    error = _validator.ValidatePidIssuingCountry(value, true);
                    break;
            }

            if (error == null)
            {
                _errors.Remove(property);
            }
            else
            {
                _errors[property] = error;
            }

            // fire event AFTER the errors have been added or removed
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(property));
        }

        /// <summary>
        /// Checking all fields before invoke SearchCommand.
        /// This method should be called before <see cref="SearchCommand"/> 
        /// during <see cref="PIDSearchingDialog"/> invocation (MainViewModel.SearchForClientCertAuthenticationRequestData). 
        /// </summary>
        /// <returns>True if all checks passed.</returns>
        public bool IsValid()
        {
            // Both fields are checked even if the first fails, so every invalid field shows its
            // error at once. Values never set are validated as null.
            Validate(DocumentNumber, nameof(DocumentNumber));
            Validate(DocumentIssuer, nameof(DocumentIssuer));
            return !HasErrors;
        }

        private bool SetPropertyWithValidation<T>(ref T field, T newValue, [CallerMemberName] string? propertyName = null)
        {
            // Validation runs even when SetProperty returns false, so entering the same value
            // again re-checks it.
            var result = SetProperty(ref field, newValue, propertyName);
            // After SetProperty the field holds the new value. A LocalizableValue<string> goes
            // through its conversion to string, not ToString.
            if (field is LocalizableValue<string> localValue)
            {
                Validate(localValue, propertyName);
                return result;
            }

            // A null value is validated as null.
            Validate(newValue?.ToString(), propertyName);
            return result;
        }

        #endregion
    }
}
