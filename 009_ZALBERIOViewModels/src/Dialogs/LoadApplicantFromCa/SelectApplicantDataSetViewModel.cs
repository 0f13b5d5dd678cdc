using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Guard;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;

namespace ZALBERIO.ViewModels.Dialogs.LoadApplicantFromCa
{
    /// <summary>
    /// Data Model for one row in <see cref="Screens.SelectApplicantDataSetDialog"/>.
    /// </summary>
    public record ApplicantItemViewModel(Applicant Item)
    {
        /// <summary>
        /// Shows BirthNumber, or an empty string when it is null.
        /// </summary>
        public string BirthDate { get; } = Item.BirthNumber ?? "";
        public string FullName { get; } = ZALBERIO.Abstractions.Models.Helpers.PersonFullNameBuilder.Build(Item);
        public string Address { get; } = ZALBERIO.Abstractions.Models.Helpers.AddressStringBuilder.BuildStreetAndHouseNumber(Item.Address?.Street, Item.Address?.HouseNumber);
        public string City { get; } = ZALBERIO.Abstractions.Models.Helpers.AddressStringBuilder.BuildCityAndPostalCode(Item.Address?.City, Item.Address?.PostalCode);
        /// <summary>
        /// Empty when there is no address or country. Otherwise the code is localized through its
        /// "Country_" key, falling back to the raw code when the lookup returns null.
        /// </summary>
        public string Country { get; } = (Item.Address?.Country).IsNullOrEmpty() ? "" : SR.Get("Country_" + Item.Address.Country) ?? Item.Address.Country;
    }

    /// <summary>
    /// This is popup dialog <see cref="Screens.SelectApplicantDataSetDialog"/> used when PID <see cref="Routes.ClientCertificate.Request"/> details has been loaded.
    /// In the given Collection could be more than one Client with same Surname and Birthday, but only one could be selected at the time.
    /// </summary>
    public class SelectApplicantDataSetViewModel : ObservableObject
    {
        private readonly IStringLocalizer _stringLocalizer;

        private ObservableCollection<ApplicantItemViewModel> _items = new ObservableCollection<ApplicantItemViewModel>();
        private ApplicantItemViewModel? _selectedItem;
        private string? _pidDataInfo;
        private ICommand? _confirmCommand;
        private ICommand? _cancelCommand;
        private ICommand? _backToSearchCommand;

        /// <summary>
        /// Default Constructor, used onlu for XAML DesignTime data.
        /// </summary>
        public SelectApplicantDataSetViewModel()
        {
            // Design-time constructor: it sets the required Items and ConfirmCommand itself and
            // leaves the other commands null.
            ThrowHelper.EnsureDesignTime();
            _stringLocalizer = SR.StringLocalizer;
            PidDataInfo = "IDCCZ-12345678"; //always CZ because PidDocument didn't contain PidIssuingCountry nor IdIssuingCountyr field.
            var items = new ObservableCollection<ApplicantItemViewModel>();
            var applicant = new Applicant
            {
                BirthNumber = "8107294588",
                TitleBefore = "Mr.",
                FirstName = "John",
                LastName = "WickWickWickWickWickWickWickWickWickWickWickWickWickWickWickWickWickWick", //Long name sample
                TitleAfter = "Klr.",
                Address = new Abstractions.Models.Request.Address
                {
                    Street = "Main Street",
                    HouseNumber = "1",
                    City = "New York",
                    PostalCode = "10001",
                    Country = "US",
                }
            };
            // Enumerable.Repeat yields one record instance ten times, so every sample row is the
            // same object.
            foreach (var simpleApplicantNameInfoViewModel in Enumerable.Repeat(new ApplicantItemViewModel(applicant), 10))
            {
                items.Add(simpleApplicantNameInfoViewModel);
            }

            Items = items;
            ConfirmCommand = new RelayCommand(() =>
            {
                // Sample command: it only shows the selection error when nothing is selected.
                if (SelectedItem == null)
                {
                    NotifyItemNotSelected();
                }
            });//we need only fake command from XAML
        }

        /// <summary>
        /// Constructor used for DI.
        /// </summary>
        /// <param name="stringLocalizer"></param>
        public SelectApplicantDataSetViewModel(IStringLocalizer stringLocalizer)
        {
            // Callers must set the required Items and ConfirmCommand in the object initializer.
            // CancelCommand and BackToSearchCommand stay null unless set.
            _stringLocalizer = stringLocalizer;
        }

        public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;

        /// <summary>
        /// Collection with all entries in result that matched given pid in XML format.
        /// </summary>
        public required ObservableCollection<ApplicantItemViewModel> Items
        {
            get => _items;
            set => SetProperty(ref _items,value);
        }

        /// <summary>
        /// Selected row from the list <see cref="Items"/> that is currently selected.
        /// The row selected in this property will be filled on the <see cref="Routes.Screens.Request"/>.
        /// </summary>
        public ApplicantItemViewModel? SelectedItem
        {
            get => _selectedItem;
            set
            {
                // Runs on every set, even an unchanged one. Clearing the selection shows the
                // error, and picking any row hides it.
                SetProperty(ref _selectedItem, value);
                SelectionErrorIsVisible = value == null;
            }   
        }

        /// <summary>
        /// Debug information for <see cref="Routes.ClientCertificate.Request"/>.
        /// Data displayed in this property only has informative character and are not used for processing.
        /// </summary>
        public string? PidDataInfo
        {
            get => _pidDataInfo;
            set => SetProperty(ref _pidDataInfo, value);
        }

        /// <summary>
        /// Command to invoke selected action see <see cref="SR.SelectApplicantDataSetDialog_ConfirmButton"/>
        /// </summary> 
        public required ICommand ConfirmCommand
        {
            // The null-forgiving operator relies on the required initializer having set the
            // command.
            get => _confirmCommand!;
            set => SetProperty(ref _confirmCommand, value);
        }

        /// <summary>
        /// Command to invoke selected action see <see cref="SR.SelectApplicantDataSetDialog_CancelButton"/>
        /// </summary>
        public ICommand? CancelCommand
        {
            get => _cancelCommand;
            set => SetProperty(ref _cancelCommand, value);
        }

        /// <summary>
        /// Command to invoke selected action see <see cref="SR.SelectApplicantDataSetDialog_BackToSearchButton"/>
        /// </summary>
        public ICommand? BackToSearchCommand
        {
            get => _backToSearchCommand;
            set => SetProperty(ref _backToSearchCommand, value);
        }

        private bool _selectionErrorIsVisible;

        /// <summary>
        /// True if an item is not selected in the list <see cref="Items"/> after <see cref="ConfirmCommand"/> is invoked.
        /// </summary>
        public bool SelectionErrorIsVisible
        {
            get => _selectionErrorIsVisible;
            set => SetProperty(ref _selectionErrorIsVisible, value);
        }

        /// <summary>
        /// Shows the selection error by setting <see cref="SelectionErrorIsVisible"/>.
        /// </summary>
        public void NotifyItemNotSelected()
        {
            // Selecting a row hides the error again through SelectedItem.
            SelectionErrorIsVisible = true;
        }
    }
}
