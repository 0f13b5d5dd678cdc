/*
 * Shows a summary of a certificate that is about to be revoked, and performs the revocation. Init
 * must run before this view is shown: it parses the PEM, fills the serial number, subject and
 * issuer rows, adds a validity row, and builds RevocationInfo from the chosen type, reason and
 * password. RevokeCertificateCommand sends those stored values to the CA service behind a wait
 * dialog. It then shows a confirmation with the serial number in bold and swaps this view for the
 * revocation view. On failure it logs, shows an error dialog and stays where it is.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValleTra.Abstractions;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Collections;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.Request.Validation;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ZALBERIO.ViewModels.ClientCertificate.Revocation
{
    /// <summary>
    /// Viel Model used for <see cref="Routes.ClientCertificate.CertificateRevocationInfo"/>
    /// </summary>
    public class CertificateRevocationInfoViewModel : ObservableObject
    {
        private readonly ILogger<CertificateRevocationInfoViewModel> _logger;
        private readonly IViewNavigator _viewNavigator;
        private readonly IStringLocalizer _stringLocalizer;
        private readonly ITalnevoDialogManager _dialogManager;
        private readonly DorteLorService _caService;
        private readonly TimeProvider _timeProvider;

        private string? _certSn;
        private string? _revocationPassword;
        private CertificateRevocationReason _revocationReason;
        private CertificateType _certificateType;
        /// <summary>
        /// These collections start empty rather than null, so Init can append to them on a fresh
        /// instance.
        /// </summary>
        private ObservableCollectionEx<SubjectNameViewModel> _certificateSubject = new ObservableCollectionEx<SubjectNameViewModel>();
        private ObservableCollectionEx<SubjectNameViewModel> _issuerSubject = new ObservableCollectionEx<SubjectNameViewModel>();
        private ObservableCollectionEx<RevocationInfoItemViewModel> _revocationInfo = new ObservableCollectionEx<RevocationInfoItemViewModel>();

        /// <summary>
        /// Only the design-time guard runs, so the services and both commands stay null.
        /// </summary>
        public CertificateRevocationInfoViewModel()
        {
            ThrowHelper.EnsureDesignTime();
        }

        public CertificateRevocationInfoViewModel(ILogger<CertificateRevocationInfoViewModel> logger,
            IViewNavigator viewNavigator,
            IStringLocalizer stringLocalizer,
            ITalnevoDialogManager dialogManager,
            DorteLorService caService,
            TimeProvider timeProvider)
        {
            _logger = logger;
            _viewNavigator = viewNavigator;
            _stringLocalizer = stringLocalizer;
            _dialogManager = dialogManager;
            _caService = caService;
            _timeProvider = timeProvider;

            GoBackCommand = new RelayCommand(GoBack);
            RevokeCertificateCommand = new AsyncRelayCommand(RevokeCertificateAsync);
        }

        public string? CertSn
        {
            get => _certSn;
            set => SetProperty(ref _certSn, value);
        }

        public string? RevocationPassword
        {
            get => _revocationPassword;
            set => SetProperty(ref _revocationPassword, value);
        }

        /// <summary>
        /// Revocation reason selected by user.
        /// This value should not be <see cref="CertificateRevocationReason.Undefined"/>
        /// </summary>
        public CertificateRevocationReason RevocationReason
        {
            get => _revocationReason;
            set => SetProperty(ref _revocationReason, value);
        }

        /// <summary>
        /// Type of the certificate selected by user.
        /// This value could not be <see cref="CertificateType.Default"/>
        /// </summary>
        public CertificateType CertificateType
        {
            get => _certificateType;
            set => SetProperty(ref _certificateType, value);
        }

        /// <summary>
        /// Subject data parsed from <see cref="CertSn"/>
        /// </summary>
        public ObservableCollectionEx<SubjectNameViewModel> CertificateSubject
        {
            get => _certificateSubject;
            set => SetProperty(ref _certificateSubject, value);
        }

        /// <summary>
        /// Issuer data parsed from <see cref="CertSn"/>
        /// </summary>
        public ObservableCollectionEx<SubjectNameViewModel> IssuerSubject
        {
            get => _issuerSubject;
            set => SetProperty(ref _issuerSubject, value);
        }

        /// <summary>
        /// List of additional informations about revocation.
        /// e.g. CertificateType, Revocation reason, etc.
        /// </summary>
        public ObservableCollectionEx<RevocationInfoItemViewModel> RevocationInfo
        {
            get => _revocationInfo;
            set => SetProperty(ref _revocationInfo, value);
        }

        /// <summary>
        /// Command for navigation back to <see cref="Routes.ClientCertificate.CertificateRevocation"/>.
        /// Method is invoked by <see cref="RelayCommand"/> if action has been succeeded.
        /// </summary>
        public ICommand GoBackCommand { get; set; }

        /// <summary>
        /// Command for actual certificate revocation.
        /// </summary>
        public ICommand RevokeCertificateCommand { get; set; }

        /// <summary>
        /// Method must be invoked before navigate to <see cref="Routes.ClientCertificate.CertificateRevocationInfo"/> from <see cref="CertificateRevocationViewModel"/>.
        /// <see cref="CertificateRevocationViewModel"/> will be finished before this method is invoked,
        /// it will be replaced by <see cref="Routes.Screens.ClientCertificateScreen"/>.
        /// </summary>
        public void Init(string pem, CertificateType type, string revocationPassword, CertificateRevocationReason reason)
        {
            // Init has no error handling, so if parsing throws, the exception reaches the caller
            // before any property has been set.
            var certificate = TalnevoCertificate.CreateFromPem(pem);
            
            CertSn = certificate.SerialNumberDec;
            // Rows are appended to the existing collections, not swapped in, so each call to Init
            // adds another full set of subject and issuer rows.
            CertificateSubject.AddRange(certificate.SubjectNameParsed.Select(x => new SubjectNameViewModel(x.Oid, x.Value)));
            IssuerSubject.AddRange(certificate.IssuerNameParsed.Select(x => new SubjectNameViewModel(x.Oid, x.Value)));
            CertificateType = type;
            RevocationPassword = revocationPassword;
            RevocationReason = reason;

            // Both instants are converted to local time before subtracting, and "now" comes from
            // the injected TimeProvider. TimeSpan.Days is truncated toward zero. For example,
            // NotAfter 10 days and 6 hours ahead gives 10, and 12 hours past expiry gives 0 rather
            // than -1.
            var remainingTime = certificate.NotAfter.ToLocalTime() - _timeProvider.GetUtcNow().ToLocalTime();
            // "Oid_TimeValidity" is a fixed key used as the row name. The localized format
            // receives four arguments: the start date, the end date, the whole remaining days, and
            // the value from GlobalExtensions.Days.
            CertificateSubject.Add(new SubjectNameViewModel("Oid_TimeValidity",
                _stringLocalizer["CertificateRevocationInfoViewModel_Init_CertificateValidity",
                    certificate.NotBefore.ToLocalTime().ToShortDateString(), certificate.NotAfter.ToLocalTime().ToShortDateString(), remainingTime.Days,
                    GlobalExtensions.Days(remainingTime)]));

            // fill revocationInfo
            var revocationInfos = new ObservableCollectionEx<RevocationInfoItemViewModel>();
            // Resource keys are built from enum member names. A CertificateType member X looks up
            // "CertificateRevocationView_CertificateType_X", so renaming an enum member also needs
            // a matching resource key.
            revocationInfos.Add(new RevocationInfoItemViewModel("CertificateRevocationView_CertificateType", _stringLocalizer[$"CertificateRevocationView_CertificateType_{CertificateType}"], false));
            revocationInfos.Add(new RevocationInfoItemViewModel("CertificateRevocationView_RevocationReason", _stringLocalizer[$"CertificateRevocationReason_{RevocationReason}"], false));
            // A null or empty password is shown as "-"; any other password is shown as entered.
            revocationInfos.Add(new RevocationInfoItemViewModel("RecapitulationViewModel_InitRaValues_PasswordForRevocation",
                RevocationPassword.IsNullOrEmpty() ? "-" : RevocationPassword, false));
            // The list is filled locally and assigned once, so bindings see a single
            // RevocationInfo property change for the whole list.
            RevocationInfo = revocationInfos;
        }

        #region Commands

        private void GoBack()
        {
            // Returns to the previous view in the inner navigator; nothing is revoked or cleared.
            _viewNavigator.NavigateUp();
        }

        private async Task RevokeCertificateAsync()
        {
            // This check sits outside the try, so a missing serial number escapes the command
            // instead of showing the error dialog.
            ThrowHelper.ThrowIfNullOrEmpty(CertSn, nameof(CertSn));

            _logger.LogInformation("Revoke certificate with serial number {SerialNumber}", CertSn);

            try
            {
                // The wait dialog is disposed when the try block is left. On failure it closes
                // before the catch shows the error dialog. On success it closes only after the
                // confirmation and the navigation.
                using var waitDialog = await _dialogManager.ShowDisposableWaitDialogAsync(x =>
                {
                    x.Title = _stringLocalizer["PleaseWait"];
                    x.Message = _stringLocalizer["CertificateRevocationInfoViewModel_RevokeCertificateAsync_RevokingCertificate"];
                });

                // The values stored by Init are passed unchanged; RevocationPassword may be null
                // or empty.
                await _caService.RevokeCertificateAsync(CertSn, CertificateType, RevocationReason, RevocationPassword);

                // The message is built from three styled parts: localized text, the serial number
                // in bold, then more localized text. Navigation runs only after this await
                // completes.
                await _dialogManager.ShowInfoDialogAsync(_stringLocalizer["CertificateRevocationInfoViewModel_RevokeCertificateAsync_CertificateRevoked"],
                    _stringLocalizer["OK"], (StyleableString)_stringLocalizer["CertificateRevocationInfoViewModel_RevokeCertificateAsync_CertificateRevoked_part1"], new StyleableString(CertSn, weight: StyleableString.FontWeight.Bold),
                    (StyleableString)_stringLocalizer["CertificateRevocationInfoViewModel_RevokeCertificateAsync_CertificateRevoked_part2"]);

                // The summary is popped and the revocation view opened fresh, unlike GoBack, which
                // only navigates up.
                _viewNavigator.PopBackStack();
                _viewNavigator.NavigateTo(Routes.ClientCertificate.CertificateRevocation());
            }
            catch (Exception e)
            {
                // The serial number is logged as a structured SerialNumber property.
                _logger.LogError(e, "Failed to revoke certificate with serial number {SerialNumber}", CertSn);

                await _dialogManager.ShowErrorDetailDialogAsync(e, _stringLocalizer["CertificateRevocationInfoViewModel_RevokeCertificateAsync_RevocationError"]);
            }
        }

        #endregion
    }


    /// <summary>
    /// Data item used in <see cref="CertificateRevocationInfoViewModel.RevocationInfo"/>
    /// </summary>
    public class RevocationInfoItemViewModel : SubjectNameViewModel
    {
        public RevocationInfoItemViewModel(string oid, string value, bool isHighlighted) : base(oid, value, isHighlighted)
        {
        }

        /// <summary>
        /// Not need to display Key value name as sentence
        /// </summary>
        protected override void OidToResxFriendlyName()
        {
            // The first constructor argument is already a resource key, such as
            // "CertificateRevocationView_RevocationReason", so it is used unchanged as the
            // friendly name.
            OidResxFriendlyName = Oid;
        }
    }
}
