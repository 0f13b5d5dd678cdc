/*
 * Drives a progress display for a request, with stages for sending the request, accepting it,
 * accepting payment, waiting for Mpsv, an operator check and certificate issue, each exposed as
 * three bindable flags: Active, Completed and Rejected. SetProgress is the single place the flags
 * are decided: it clears every flag through ResetValues, marks each stage before the given one as
 * Completed, and raises the one flag that matches the given Progress value. AdvanceProgress walks
 * Progress values one at a time by feeding the stored value to SetProgress and then incrementing
 * it, wrapping back to the start past a fixed bound. The constructor calls SetProgress so a new
 * instance starts with the first stage active.
 */
using CommunityToolkit.Mvvm.ComponentModel;

using ValleTra.Abstractions.Localization;

using ZALBERIO.Abstractions.Models.Request;

using System.Collections.Generic;
using System.Linq;


namespace ZALBERIO.ViewModels.Request.CaProcessing
{
    public class StepProgressViewModel : ObservableObject
    {

        private readonly IStringLocalizer _stringLocalizer;

        /// <summary>
        /// Only this value makes SetProgress pick the Completed key for LastStepName; every other
        /// value, rejections included, gets the Active key.
        /// </summary>
        private const Progress LAST_STEP = Progress.CertificateIssuedCompleted;

        private const Progress LAST_ERROR = Progress.CertificateIssuedRejected;

        /// <summary>
        /// AdvanceProgress wraps once the stored value's integer exceeds STEP_COUNT - 1, that is
        /// 16, so this bounds the range it walks through.
        /// </summary>
        private const int STEP_COUNT = 17;

        private const int ERROR_COUNT = 1;

        /// <summary>
        /// Holds the value last given to SetProgress, or after AdvanceProgress the next value it
        /// will apply; AdvanceProgress increments it through the enum's underlying integer, so the
        /// order it walks follows the enum's numeric values, not the order of cases in SetProgress.
        /// </summary>
        private Progress _stepProgress;

        private string _lastStepName;

        private CaRequestError _error;

        /// <summary>
        /// Each stage keeps three flags; SetProgress sets at most one of a stage's three to true,
        /// and every stage before the current one shows Completed.
        /// </summary>
        private bool _sendRequestActive;
        private bool _sendRequestCompleted;
        private bool _sendRequestRejected;

        private bool _acceptRequestActive;
        private bool _acceptRequestCompleted;
        private bool _acceptRequestRejected;

        private bool _acceptPaymentActive;
        private bool _acceptPaymentCompleted;
        private bool _acceptPaymentRejected;

        private bool _waitForMpsvActive;
        private bool _waitForMpsvCompleted;
        private bool _waitForMpsvRejected;

        private bool _operatorCheckActive;
        private bool _operatorCheckCompleted;
        private bool _operatorCheckRejected;

        private bool _certificateIssuedActive;
        private bool _certificateIssuedCompleted;
        private bool _certificateIssuedRejected;

        private readonly List<bool> _stepProgressList = new List<bool>(Enumerable.Repeat(false, STEP_COUNT));

        private readonly List<bool> _errorProgressList = new List<bool>(Enumerable.Repeat(false, ERROR_COUNT));

        /// <summary>
        /// The localizer is only stored; calling SetProgress here means SendRequestActive is true
        /// and LastStepName holds the Active key before any binding reads the instance.
        /// </summary>
        public StepProgressViewModel(IStringLocalizer localizer)
        {
            _stringLocalizer = localizer;

            SetProgress(Progress.SendRequestActive);
        }

        /// <summary>
        /// Receives a raw key string from SetProgress; nothing in this class translates it.
        /// SetProperty raises PropertyChanged only when the new string differs from the old one.
        /// </summary>
        public string LastStepName
        {
            get => _lastStepName;
            set => SetProperty(ref _lastStepName, value);
        }

        /// <summary>
        /// Unlike the stage flags this has a public setter, and no code in this class reads or sets
        /// it, so its value comes only from outside callers.
        /// </summary>
        public CaRequestError Error
        {
            get => _error;
            set => SetProperty(ref _error, value);
        }

        /// <summary>
        /// The stage flags have private setters so they can change only through SetProgress and
        /// ResetValues, which keeps the three flags of each stage consistent.
        /// </summary>
        public bool SendRequestActive
        {
            get => _sendRequestActive;
            private set => SetProperty(ref _sendRequestActive, value);
        }

        public bool SendRequestCompleted
        {
            get => _sendRequestCompleted;
            private set => SetProperty(ref _sendRequestCompleted, value);
        }

        public bool SendRequestRejected
        {
            get => _sendRequestRejected;
            private set => SetProperty(ref _sendRequestRejected, value);
        }

        public bool AcceptRequestActive
        {
            get => _acceptRequestActive;
            private set => SetProperty(ref _acceptRequestActive, value);
        }

        public bool AcceptRequestCompleted
        {
            get => _acceptRequestCompleted;
            private set => SetProperty(ref _acceptRequestCompleted, value);
        }

        public bool AcceptRequestRejected
        {
            get => _acceptRequestRejected;
            private set => SetProperty(ref _acceptRequestRejected, value);
        }

        public bool AcceptPaymentActive
        {
            get => _acceptPaymentActive;
            private set => SetProperty(ref _acceptPaymentActive, value);
        }

        public bool AcceptPaymentCompleted
        {
            get => _acceptPaymentCompleted;
            private set => SetProperty(ref _acceptPaymentCompleted, value);
        }

        public bool AcceptPaymentRejected
        {
            get => _acceptPaymentRejected;
            private set => SetProperty(ref _acceptPaymentRejected, value);
        }

        public bool WaitForMpsvActive
        {
            get => _waitForMpsvActive;
            private set => SetProperty(ref _waitForMpsvActive, value);
        }

        public bool WaitForMpsvCompleted
        {
            get => _waitForMpsvCompleted;
            private set => SetProperty(ref _waitForMpsvCompleted, value);
        }

        public bool WaitForMpsvRejected
        {
            get => _waitForMpsvRejected;
            private set => SetProperty(ref _waitForMpsvRejected, value);
        }

        public bool OperatorCheckActive
        {
            get => _operatorCheckActive;
            private set => SetProperty(ref _operatorCheckActive, value);
        }

        public bool OperatorCheckCompleted
        {
            get => _operatorCheckCompleted;
            private set => SetProperty(ref _operatorCheckCompleted, value);
        }

        public bool OperatorCheckRejected
        {
            get => _operatorCheckRejected;
            private set => SetProperty(ref _operatorCheckRejected, value);
        }

        public bool CertificateIssuedActive
        {
            get => _certificateIssuedActive;
            private set => SetProperty(ref _certificateIssuedActive, value);
        }

        public bool CertificateIssuedCompleted
        {
            get => _certificateIssuedCompleted;
            private set => SetProperty(ref _certificateIssuedCompleted, value);
        }

        public bool CertificateIssuedRejected
        {
            get => _certificateIssuedRejected;
            private set => SetProperty(ref _certificateIssuedRejected, value);
        }

        /// <summary>
        /// Applies the stored value first and increments afterward, so the displayed state lags the
        /// field by one call: right after construction the field is SendRequestActive, the first
        /// call reapplies it, and only the second call shows the next Progress member.
        /// </summary>
        public void AdvanceProgress()
        {
            // Past the bound only the field is reset and SetProgress is skipped, so the flags from
            // the previous call stay visible until the next call applies SendRequestActive.
            if ((int)_stepProgress > STEP_COUNT - 1)
            {
                _stepProgress = Progress.SendRequestActive;
                return;
            }

            SetProgress(_stepProgress);

            // Adds one to the underlying integer; if no Progress member has that integer, the next
            // call falls through to the default case and leaves every flag false after the reset.
            _stepProgress += 1;
        }

        /// <summary>
        /// Also the public entry for jumping straight to a state; it overwrites _stepProgress, so a
        /// later AdvanceProgress continues from the given value.
        /// </summary>
        public void SetProgress(Progress progress)
        {
            _stepProgress = progress;

            // Clearing first is what removes the previous state's flags, since the cases below
            // only ever set flags to true. A flag that is true both before and after is still set
            // false then true, so bindings see two PropertyChanged events for it.
            ResetValues();

            // The rejected final stage is not LAST_STEP, so CertificateIssuedRejected still gets
            // the Active key here.
            if (progress == LAST_STEP)
            {
                LastStepName = "CaProcessingView_TreePart_CertificateIssued_Completed";
            }
            else
            {
                LastStepName = "CaProcessingView_TreePart_CertificateIssued_Active";
            }
            

            // Example: OperatorCheckRejected sets SendRequest, AcceptRequest, AcceptPayment and
            // WaitForMpsv to Completed plus OperatorCheckRejected, leaving both certificate flags
            // and every Active flag false.
            switch (progress)
            {
                case Progress.SendRequestActive:
                    SendRequestActive = true;
                    break;
                case Progress.SendRequestCompleted:
                    SendRequestCompleted = true;
                    break;
                case Progress.SendRequestRejected:
                    SendRequestRejected = true;
                    break;
                case Progress.AcceptRequestActive:
                    // From the second stage on, each case repeats the Completed flags of all
                    // earlier stages because ResetValues has just cleared them.
                    SendRequestCompleted = true;
                    AcceptRequestActive = true;
                    break;
                case Progress.AcceptRequestCompleted:
                    SendRequestCompleted = true;
                    AcceptRequestCompleted = true;
                    break;
                case Progress.AcceptRequestRejected:
                    SendRequestCompleted = true;
                    AcceptRequestRejected = true;
                    break;
                case Progress.AcceptPaymentActive:
                    SendRequestCompleted = true;
                    AcceptRequestCompleted = true;
                    AcceptPaymentActive = true;
                    break;
                case Progress.AcceptPaymentCompleted:
                    SendRequestCompleted = true;
                    AcceptRequestCompleted = true;
                    AcceptPaymentCompleted = true;
                    break;
                case Progress.AcceptPaymentRejected:
                    SendRequestCompleted = true;
                    AcceptRequestCompleted = true;
                    AcceptPaymentRejected = true;
                    break;
                case Progress.WaitForMpsvActive:
                    SendRequestCompleted = true;
                    AcceptRequestCompleted = true;
                    AcceptPaymentCompleted = true;
                    WaitForMpsvActive = true;
                    break;
                case Progress.WaitForMpsvCompleted:
                    SendRequestCompleted = true;
                    AcceptRequestCompleted = true;
                    AcceptPaymentCompleted = true;
                    WaitForMpsvCompleted = true;
                    break;
                case Progress.WaitForMpsvRejected:
                    SendRequestCompleted = true;
                    AcceptRequestCompleted = true;
                    AcceptPaymentCompleted = true;
                    WaitForMpsvRejected = true;
                    break;
                case Progress.OperatorCheckActive:
                    SendRequestCompleted = true;
                    AcceptRequestCompleted = true;
                    AcceptPaymentCompleted = true;
                    WaitForMpsvCompleted = true;
                    OperatorCheckActive = true;
                    break;
                case Progress.OperatorCheckCompleted:
                    SendRequestCompleted = true;
                    AcceptRequestCompleted = true;
                    AcceptPaymentCompleted = true;
                    WaitForMpsvCompleted = true;
                    OperatorCheckCompleted = true;
                    break;
                case Progress.OperatorCheckRejected:
                    SendRequestCompleted = true;
                    AcceptRequestCompleted = true;
                    AcceptPaymentCompleted = true;
                    WaitForMpsvCompleted = true;
                    OperatorCheckRejected = true;
                    break;
                case Progress.CertificateIssuedActive:
                    SendRequestCompleted = true;
                    AcceptRequestCompleted = true;
                    AcceptPaymentCompleted = true;
                    WaitForMpsvCompleted = true;
                    OperatorCheckCompleted = true;
                    CertificateIssuedActive = true;
                    break;
                case Progress.CertificateIssuedCompleted:
                    SendRequestCompleted = true;
                    AcceptRequestCompleted = true;
                    AcceptPaymentCompleted = true;
                    WaitForMpsvCompleted = true;
                    OperatorCheckCompleted = true;
                    CertificateIssuedCompleted = true;
                    break;
                case Progress.CertificateIssuedRejected:
                    SendRequestCompleted = true;
                    AcceptRequestCompleted = true;
                    AcceptPaymentCompleted = true;
                    WaitForMpsvCompleted = true;
                    OperatorCheckCompleted = true;
                    CertificateIssuedRejected = true;
                    break;
                // A value without a case leaves every flag false after the reset, though
                // _stepProgress and LastStepName have already been updated above.
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets all eighteen stage flags to false through their property setters, so each flag that
        /// was true raises PropertyChanged and each that was already false raises nothing.
        /// </summary>
        private void ResetValues()
        {
            SendRequestActive = false;
            SendRequestCompleted = false;

            AcceptRequestActive = false;
            AcceptRequestCompleted = false;

            AcceptPaymentActive = false;
            AcceptPaymentCompleted = false;

            WaitForMpsvActive = false;
            WaitForMpsvCompleted = false;

            OperatorCheckActive = false;
            OperatorCheckCompleted = false;

            CertificateIssuedActive = false;
            CertificateIssuedCompleted = false;

            // The Rejected flags are cleared as well, so a rejection shown earlier does not
            // survive a move to any other state.
            SendRequestRejected = false;
            AcceptRequestRejected = false;
            AcceptPaymentRejected = false;
            WaitForMpsvRejected = false;
            OperatorCheckRejected = false;
            CertificateIssuedRejected = false;

        }
    }
}
