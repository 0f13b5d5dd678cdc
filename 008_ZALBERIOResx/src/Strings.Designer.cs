namespace ZALBERIO.Resx {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ResXResourceManager", "1.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZALBERIO.Resx.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Certificate list downloaded.
        /// </summary>
        public static string ApplicantDataViewModel_GetApplicantDataFromCaAsync_DownloadingDataFromCa {
            get {
                return ResourceManager.GetString("ApplicantDataViewModel_GetApplicantDataFromCaAsync_DownloadingDataFromCa", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error downloading the applicant certificate list!.
        /// </summary>
        public static string ApplicantDataViewModel_GetApplicantDataFromCaAsync_ErrorWhileDownloadingDataFromCa {
            get {
                return ResourceManager.GetString("ApplicantDataViewModel_GetApplicantDataFromCaAsync_ErrorWhileDownloadingDataFromCa", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No applicant with given document number found!.
        /// </summary>
        public static string ApplicantDataViewModel_GetApplicantDataFromCaAsync_NoApplicantForGivenDocumentIdFound {
            get {
                return ResourceManager.GetString("ApplicantDataViewModel_GetApplicantDataFromCaAsync_NoApplicantForGivenDocumentIdFound", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error downloading data.
        /// </summary>
        public static string ApplicantDataViewModel_GoNextAsync_Failed {
            get {
                return ResourceManager.GetString("ApplicantDataViewModel_GoNextAsync_Failed", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please check the form for errors.
        /// </summary>
        public static string ApplicantDataViewModel_GoNextAsync_FormHasErrors {
            get {
                return ResourceManager.GetString("ApplicantDataViewModel_GoNextAsync_FormHasErrors", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Diploma.
        /// </summary>
        public static string AttachmentType_AcademicDiploma {
            get {
                return ResourceManager.GetString("AttachmentType_AcademicDiploma", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Certificate issuance agreement.
        /// </summary>
        public static string AttachmentType_CertificateIssuanceAgreement {
            get {
                return ResourceManager.GetString("AttachmentType_CertificateIssuanceAgreement", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Proof of employment.
        /// </summary>
        public static string AttachmentType_ConfirmationOfEmployment {
            get {
                return ResourceManager.GetString("AttachmentType_ConfirmationOfEmployment", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Consent of MPSV.
        /// </summary>
        public static string AttachmentType_ConsentOfMpsv {
            get {
                return ResourceManager.GetString("AttachmentType_ConsentOfMpsv", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extract from the commercial register.
        /// </summary>
        public static string AttachmentType_ExtractFromCommercialRegister {
            get {
                return ResourceManager.GetString("AttachmentType_ExtractFromCommercialRegister", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Optional attachment.
        /// </summary>
        public static string AttachmentType_OptionalAttachment {
            get {
                return ResourceManager.GetString("AttachmentType_OptionalAttachment", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Optional files.
        /// </summary>
        public static string AttachmentType_OptionalAttachmentsZip {
            get {
                return ResourceManager.GetString("AttachmentType_OptionalAttachmentsZip", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Proforma invoice.
        /// </summary>
        public static string AttachmentType_ProformaInvoice {
            get {
                return ResourceManager.GetString("AttachmentType_ProformaInvoice", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Contract regarding rights and obligations.
        /// </summary>
        public static string AttachmentType_RequestAgreement {
            get {
                return ResourceManager.GetString("AttachmentType_RequestAgreement", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Protocol.
        /// </summary>
        public static string AttachmentType_RequestProtocol {
            get {
                return ResourceManager.GetString("AttachmentType_RequestProtocol", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Replacement of tablet disk delivery protocol.
        /// </summary>
        public static string AttachmentType_RequestReplacementProtocol {
            get {
                return ResourceManager.GetString("AttachmentType_RequestReplacementProtocol", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown attachment.
        /// </summary>
        public static string AttachmentType_Unknown {
            get {
                return ResourceManager.GetString("AttachmentType_Unknown", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The certificate request could not be checked..
        /// </summary>
        public static string BasicPkcs10Validator_Error_Generic {
            get {
                return ResourceManager.GetString("BasicPkcs10Validator_Error_Generic", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The certificate request is invalid, aborting process..
        /// </summary>
        public static string BasicPkcs10Validator_Error_InvalidFormat {
            get {
                return ResourceManager.GetString("BasicPkcs10Validator_Error_InvalidFormat", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The certificate request has an invalid signature, aborting process..
        /// </summary>
        public static string BasicPkcs10Validator_Error_InvalidSignature {
            get {
                return ResourceManager.GetString("BasicPkcs10Validator_Error_InvalidSignature", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 000 is not allowed at the end of the birth number!.
        /// </summary>
        public static string BirthNumberOrDayAttribute_000EndForbidden {
            get {
                return ResourceManager.GetString("BirthNumberOrDayAttribute_000EndForbidden", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Birth number must be 9 or 10 characters long!.
        /// </summary>
        public static string BirthNumberOrDayAttribute_9Or10CharsAllowedOnly {
            get {
                return ResourceManager.GetString("BirthNumberOrDayAttribute_9Or10CharsAllowedOnly", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Birth date cannot be in the future!.
        /// </summary>
        public static string BirthNumberOrDayAttribute_BirthDateFuture {
            get {
                return ResourceManager.GetString("BirthNumberOrDayAttribute_BirthDateFuture", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Wrong birth date exact birth date must be entered in dd.mm.yyyy format!.
        /// </summary>
        public static string BirthNumberOrDayAttribute_BirthDateWrongFormat {
            get {
                return ResourceManager.GetString("BirthNumberOrDayAttribute_BirthDateWrongFormat", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Field is required if certificate is for personal use!.
        /// </summary>
        public static string BirthNumberOrDayAttribute_FieldIsRequired {
            get {
                return ResourceManager.GetString("BirthNumberOrDayAttribute_FieldIsRequired", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid date.
        /// </summary>
        public static string BirthNumberOrDayAttribute_InvalidDate {
            get {
                return ResourceManager.GetString("BirthNumberOrDayAttribute_InvalidDate", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid day.
        /// </summary>
        public static string BirthNumberOrDayAttribute_InvalidDay {
            get {
                return ResourceManager.GetString("BirthNumberOrDayAttribute_InvalidDay", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid month.
        /// </summary>
        public static string BirthNumberOrDayAttribute_InvalidMonth {
            get {
                return ResourceManager.GetString("BirthNumberOrDayAttribute_InvalidMonth", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to must be divisible by 11!.
        /// </summary>
        public static string BirthNumberOrDayAttribute_NumNotDivisibleBy11 {
            get {
                return ResourceManager.GetString("BirthNumberOrDayAttribute_NumNotDivisibleBy11", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Birth year cannot be in the future!.
        /// </summary>
        public static string BirthNumberOrDayAttribute_YearInFuture {
            get {
                return ResourceManager.GetString("BirthNumberOrDayAttribute_YearInFuture", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Generate new.
        /// </summary>
        public static string Btn_Repeat {
            get {
                return ResourceManager.GetString("Btn_Repeat", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Back.
        /// </summary>
        public static string Button_GoBack {
            get {
                return ResourceManager.GetString("Button_GoBack", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Next.
        /// </summary>
        public static string Button_GoNext {
            get {
                return ResourceManager.GetString("Button_GoNext", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancellation handler:.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You can&apos;t cancel processing at this stage!.
        /// </summary>
        public static string CancelProcessing_Error {
            get {
                return ResourceManager.GetString("CancelProcessing_Error", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to   Cancel.
        /// </summary>
        public static string CaProcessingView_CancelProcessing_Button {
            get {
                return ResourceManager.GetString("CaProcessingView_CancelProcessing_Button", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to About the progress of processing, you will be informed by the Portal application according to your filled confidence!.
        /// </summary>
        public static string CaProcessingView_Error_OperatorMessage {
            get {
                return ResourceManager.GetString("CaProcessingView_Error_OperatorMessage", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to   Show original.
        /// </summary>
        public static string CaProcessingView_OriginalData_Button {
            get {
                return ResourceManager.GetString("CaProcessingView_OriginalData_Button", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Processing on the CA.
        /// </summary>
        public static string CaProcessingView_ProcessingOnCa {
            get {
                return ResourceManager.GetString("CaProcessingView_ProcessingOnCa", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Waiting for payment.
        /// </summary>
        public static string CaProcessingView_TreePart_AcceptPayment {
            get {
                return ResourceManager.GetString("CaProcessingView_TreePart_AcceptPayment", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pending.
        /// </summary>
        public static string CaProcessingView_TreePart_AcceptRequest {
            get {
                return ResourceManager.GetString("CaProcessingView_TreePart_AcceptRequest", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Awaiting download.
        /// </summary>
        public static string CaProcessingView_TreePart_CertificateIssued_Active {
            get {
                return ResourceManager.GetString("CaProcessingView_TreePart_CertificateIssued_Active", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Downloaded.
        /// </summary>
        public static string CaProcessingView_TreePart_CertificateIssued_Completed {
            get {
                return ResourceManager.GetString("CaProcessingView_TreePart_CertificateIssued_Completed", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Refused.
        /// </summary>
        public static string CaProcessingView_TreePart_CertificateIssued_Rejected {
            get {
                return ResourceManager.GetString("CaProcessingView_TreePart_CertificateIssued_Rejected", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reviewing by operator.
        /// </summary>
        public static string CaProcessingView_TreePart_OperatorCheck {
            get {
                return ResourceManager.GetString("CaProcessingView_TreePart_OperatorCheck", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sending requests to MPSV.
        /// </summary>
        public static string CaProcessingView_TreePart_SendRequest {
            get {
                return ResourceManager.GetString("CaProcessingView_TreePart_SendRequest", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Awaiting MPSV validation.
        /// </summary>
        public static string CaProcessingView_TreePart_WaitForMpsv {
            get {
                return ResourceManager.GetString("CaProcessingView_TreePart_WaitForMpsv", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The CA reported an error. Please try again later..
        /// </summary>
        public static string CaProcessingView_UnknownError {
            get {
                return ResourceManager.GetString("CaProcessingView_UnknownError", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Canceling processing!.
        /// </summary>
        public static string CaProcessingViewModel_CancelProcessingAsync_CancelWaitDlgMsg {
            get {
                return ResourceManager.GetString("CaProcessingViewModel_CancelProcessingAsync_CancelWaitDlgMsg", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to renew an electronic seal certificate with a qualified certificate management device with payment at the bank.
        /// </summary>
        public static string CertificateBillingType_RenewalRequest_Q_ES__PSD2_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_RenewalRequest_Q_ES__PSD2_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to renew a qualified electronic seal certificate with a qualified certificate management device with payment at the bank.
        /// </summary>
        public static string CertificateBillingType_RenewalRequest_Q_ES_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_RenewalRequest_Q_ES_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to renew a qualified electronic seal certificate with a qualified certificate management device signed by a directly authorized legal representative.
        /// </summary>
        public static string CertificateBillingType_RenewalRequest_Q_ES_SK {
            get {
                return ResourceManager.GetString("CertificateBillingType_RenewalRequest_Q_ES_SK", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to renew qualified time stamping certificate with a qualified certificate management device signed by a directly authorized legal representative.
        /// </summary>
        public static string CertificateBillingType_RenewalRequest_Q_MA_SK {
            get {
                return ResourceManager.GetString("CertificateBillingType_RenewalRequest_Q_MA_SK", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to renew a personal/pseudonym identity certificate with a qualified certificate management device with payment at the bank.
        /// </summary>
        public static string CertificateBillingType_RenewalRequest_Q_PE_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_RenewalRequest_Q_PE_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to renew a qualified personal identity certificate with a qualified certificate management device signed by the applicant.
        /// </summary>
        public static string CertificateBillingType_RenewalRequest_Q_PE_SK {
            get {
                return ResourceManager.GetString("CertificateBillingType_RenewalRequest_Q_PE_SK", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to renew a qualified electronic supervisor signature certificate with a qualified certificate management device with bank payment.
        /// </summary>
        public static string CertificateBillingType_RenewalRequest_Q_SS_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_RenewalRequest_Q_SS_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to renew a qualified website authentication certificate with a qualified certificate management device with payment at the bank.
        /// </summary>
        public static string CertificateBillingType_RenewalRequest_Q_TW_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_RenewalRequest_Q_TW_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request for renewal of qualified website authentication certificate with qualified certificate management device signed by directly authorized legal representative.
        /// </summary>
        public static string CertificateBillingType_RenewalRequest_Q_TW_SK {
            get {
                return ResourceManager.GetString("CertificateBillingType_RenewalRequest_Q_TW_SK", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to renew a qualified email protection certificate with a qualified certificate management device with payment at the bank.
        /// </summary>
        public static string CertificateBillingType_RenewalRequest_QS_SE_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_RenewalRequest_QS_SE_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Application for renewal of vCertificates contained in electronic identity cards.
        /// </summary>
        public static string CertificateBillingType_RenewalRequest_S_EID {
            get {
                return ResourceManager.GetString("CertificateBillingType_RenewalRequest_S_EID", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Application to renew a non-qualified electronic seal certificate with a non-qualified certificate management device with payment at the bank.
        /// </summary>
        public static string CertificateBillingType_RenewalRequest_S_ES {
            get {
                return ResourceManager.GetString("CertificateBillingType_RenewalRequest_S_ES", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to renew a non-qualified personal/pseudonym identity certificate with a non-qualified certificate management device with payment at the bank.
        /// </summary>
        public static string CertificateBillingType_RenewalRequest_S_PE {
            get {
                return ResourceManager.GetString("CertificateBillingType_RenewalRequest_S_PE", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to renew a non-qualified email protection certificate with a non-qualified certificate management device against payment to the bank.
        /// </summary>
        public static string CertificateBillingType_RenewalRequest_S_SE {
            get {
                return ResourceManager.GetString("CertificateBillingType_RenewalRequest_S_SE", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to renew a non-qualified website authentication certificate with a non-qualified certificate management device with payment to the bank.
        /// </summary>
        public static string CertificateBillingType_RenewalRequest_S_TW {
            get {
                return ResourceManager.GetString("CertificateBillingType_RenewalRequest_S_TW", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to issue a qualified electronic seal certificate with bank-issued certificate management device and payment at the bank.
        /// </summary>
        public static string CertificateBillingType_Request_Q_ES__PSD2_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_Q_ES__PSD2_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to issue qualified electronic seal certificate with bank-issued certificate management device and payment at the bank.
        /// </summary>
        public static string CertificateBillingType_Request_Q_ES__RS_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_Q_ES__RS_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to issue a qualified electronic seal certificate with a qualified certificate management device with payment at the bank.
        /// </summary>
        public static string CertificateBillingType_Request_Q_ES_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_Q_ES_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Application for issuance of a qualified electronic seal certificate with a qualified certificate management device signed by a directly authorized legal representative.
        /// </summary>
        public static string CertificateBillingType_Request_Q_ES_SK {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_Q_ES_SK", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Application to issue a qualified electronic seal certificate with bank-issued certificate management device and payment at the bank.
        /// </summary>
        public static string CertificateBillingType_Request_Q_MA__RS_SK {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_Q_MA__RS_SK", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request for issue a qualified time stamping certificate with a qualified certificate management device signed by a directly authorized legal representative.
        /// </summary>
        public static string CertificateBillingType_Request_Q_MA_SK {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_Q_MA_SK", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to issue a qualified personal identity certificate with personal bank token and payment at the bank.
        /// </summary>
        public static string CertificateBillingType_Request_Q_PE__RS_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_Q_PE__RS_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to issue a qualified personal identity certificate with a bank qualified certificate management device and payment at the bank.
        /// </summary>
        public static string CertificateBillingType_Request_Q_PE__RS_SK {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_Q_PE__RS_SK", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to issue a qualified personal identity certificate with a qualified certificate management device with payment at the bank.
        /// </summary>
        public static string CertificateBillingType_Request_Q_PE_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_Q_PE_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to issue a qualified personal identity certificate with a qualified certificate management device signed by the applicant.
        /// </summary>
        public static string CertificateBillingType_Request_Q_PE_SK {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_Q_PE_SK", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Application for issuance of a qualified electronic supervisor signature certificate with a qualified certificate management device with payment at the bank.
        /// </summary>
        public static string CertificateBillingType_Request_Q_SS_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_Q_SS_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to issue a qualified website authentication certificate with a qualified certificate management device with payment at the bank.
        /// </summary>
        public static string CertificateBillingType_Request_Q_TW_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_Q_TW_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Application for issuance of a qualified website authentication certificate with a qualified certificate management device signed by a directly authorized legal representative.
        /// </summary>
        public static string CertificateBillingType_Request_Q_TW_SK {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_Q_TW_SK", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to issue a qualified electronic seal certificate with a personal bank token and payment at the bank.
        /// </summary>
        public static string CertificateBillingType_Request_Q_WEBL__PSD2_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_Q_WEBL__PSD2_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to issue a qualified web authentication certificate with a personal bank token and payment at the bank.
        /// </summary>
        public static string CertificateBillingType_Request_Q_WEBL_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_Q_WEBL_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to issue a qualified email protection certificate with a qualified certificate management device with payment at the bank.
        /// </summary>
        public static string CertificateBillingType_Request_QS_SE_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_QS_SE_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to issue a non-qualified electronic seal certificate with a non-qualified certificate management device with payment at the bank.
        /// </summary>
        public static string CertificateBillingType_Request_S_AN {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_S_AN", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Application for certificates to be contained in electronic identity cards.
        /// </summary>
        public static string CertificateBillingType_Request_S_EID {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_S_EID", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request for issue a non-qualified electronic seal certificate with a non-qualified certificate management device with payment at the bank.
        /// </summary>
        public static string CertificateBillingType_Request_S_ES {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_S_ES", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Application for the issuance of a short-term-valid web authentication certificate with a non-qualified certificate management device with payment to the Bank.
        /// </summary>
        public static string CertificateBillingType_Request_S_HH {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_S_HH", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to issue a non-qualified personal/pseudonym identity certificate with a non-qualified certificate management device with payment at the bank.
        /// </summary>
        public static string CertificateBillingType_Request_S_PE {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_S_PE", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to issue a non-qualified email protection certificate with a non-qualified certificate management device with payment to the bank.
        /// </summary>
        public static string CertificateBillingType_Request_S_SE {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_S_SE", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Application for issuance of a non-qualified supervisor signature certificate with a non-qualified certificate management device with payment to the bank.
        /// </summary>
        public static string CertificateBillingType_Request_S_SS {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_S_SS", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Application for the issuance of a validated domain web authentication certificate with a non-qualified certificate management device with payment at the bank.
        /// </summary>
        public static string CertificateBillingType_Request_S_SSL_DV {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_S_SSL_DV", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Application for the issuance of a validated organization web authentication certificate with a non-qualified certificate management device with payment at the bank.
        /// </summary>
        public static string CertificateBillingType_Request_S_SSL_SV {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_S_SSL_SV", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request to issue a non-qualified website authentication certificate with a non-qualified certificate management device with payment to the bank.
        /// </summary>
        public static string CertificateBillingType_Request_S_TW {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_S_TW", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Issuance of a provider&apos;s certificate validity status verification certificate.
        /// </summary>
        public static string CertificateBillingType_Request_U_OCSP {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_U_OCSP", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Supplier timestamp issue.
        /// </summary>
        public static string CertificateBillingType_Request_U_TSA {
            get {
                return ResourceManager.GetString("CertificateBillingType_Request_U_TSA", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to .
        /// </summary>
        public static string CertificateBillingType_Simple_ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Qualified Electronic Seal.
        /// </summary>
        public static string CertificateBillingType_Simple_Q_ES__PSD2_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Q_ES__PSD2_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Qualified Electronic Seal.
        /// </summary>
        public static string CertificateBillingType_Simple_Q_ES__RS_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Q_ES__RS_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Qualified Electronic Seal.
        /// </summary>
        public static string CertificateBillingType_Simple_Q_ES_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Q_ES_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Qualified Electronic Seal.
        /// </summary>
        public static string CertificateBillingType_Simple_Q_ES_SK {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Q_ES_SK", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Qualified Electronic Seal.
        /// </summary>
        public static string CertificateBillingType_Simple_Q_MA__RS_SK {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Q_MA__RS_SK", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Qualified Time Stamping.
        /// </summary>
        public static string CertificateBillingType_Simple_Q_MA_SK {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Q_MA_SK", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Qualified identity certificate.
        /// </summary>
        public static string CertificateBillingType_Simple_Q_PE__RS_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Q_PE__RS_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Qualified Personal ID.
        /// </summary>
        public static string CertificateBillingType_Simple_Q_PE__RS_SK {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Q_PE__RS_SK", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Qualified Personal Identity.
        /// </summary>
        public static string CertificateBillingType_Simple_Q_PE_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Q_PE_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Qualified Personal ID.
        /// </summary>
        public static string CertificateBillingType_Simple_Q_PE_SK {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Q_PE_SK", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Qualified Electronic Supervision.
        /// </summary>
        public static string CertificateBillingType_Simple_Q_SS_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Q_SS_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Qualified Sitebind.
        /// </summary>
        public static string CertificateBillingType_Simple_Q_TW_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Q_TW_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Qualified SiteBind.
        /// </summary>
        public static string CertificateBillingType_Simple_Q_TW_SK {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Q_TW_SK", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Qualified Electronic Signature.
        /// </summary>
        public static string CertificateBillingType_Simple_Q_WEBL__PSD2_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Q_WEBL__PSD2_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Qualified internet user certificate.
        /// </summary>
        public static string CertificateBillingType_Simple_Q_WEBL_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Q_WEBL_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Qualified Email protection.
        /// </summary>
        public static string CertificateBillingType_Simple_QS_SE_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_QS_SE_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extension of a Qualified Electronic Seal certificate.
        /// </summary>
        public static string CertificateBillingType_Simple_Renewal_Q_ES__PSD2_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Renewal_Q_ES__PSD2_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extension of a Qualified Electronic Seal certificate.
        /// </summary>
        public static string CertificateBillingType_Simple_Renewal_Q_ES_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Renewal_Q_ES_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extension of a Qualified Electronic Seal certificate.
        /// </summary>
        public static string CertificateBillingType_Simple_Renewal_Q_ES_SK {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Renewal_Q_ES_SK", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extension Qualified Uning certificate.
        /// </summary>
        public static string CertificateBillingType_Simple_Renewal_Q_MA_SK {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Renewal_Q_MA_SK", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extension of a Qualified Personal Identity certificate.
        /// </summary>
        public static string CertificateBillingType_Simple_Renewal_Q_PE_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Renewal_Q_PE_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extension of a Qualified Personal Identity certificate.
        /// </summary>
        public static string CertificateBillingType_Simple_Renewal_Q_PE_SK {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Renewal_Q_PE_SK", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extension of a Qualified Supervisor Signature certificate.
        /// </summary>
        public static string CertificateBillingType_Simple_Renewal_Q_SS_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Renewal_Q_SS_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extension of a Qualified Website Authentication certificate.
        /// </summary>
        public static string CertificateBillingType_Simple_Renewal_Q_TW_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Renewal_Q_TW_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extension of a Qualified Website Authentication certificate.
        /// </summary>
        public static string CertificateBillingType_Simple_Renewal_Q_TW_SK {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Renewal_Q_TW_SK", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extension of a Qualified Email Protection certificate.
        /// </summary>
        public static string CertificateBillingType_Simple_Renewal_QS_SE_CZ {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Renewal_QS_SE_CZ", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Renewal of electronic identity card certificates.
        /// </summary>
        public static string CertificateBillingType_Simple_Renewal_S_EID {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Renewal_S_EID", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extension of the electronic seal certificate.
        /// </summary>
        public static string CertificateBillingType_Simple_Renewal_S_ES {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Renewal_S_ES", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extension of a Personal Identity certificate.
        /// </summary>
        public static string CertificateBillingType_Simple_Renewal_S_PE {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Renewal_S_PE", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extension of an Email protection certificate.
        /// </summary>
        public static string CertificateBillingType_Simple_Renewal_S_SE {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Renewal_S_SE", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extension of a Website Authentication certificate.
        /// </summary>
        public static string CertificateBillingType_Simple_Renewal_S_TW {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Renewal_S_TW", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Non-Qualified Electronic Seal.
        /// </summary>
        public static string CertificateBillingType_Simple_S_AN {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_S_AN", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Electronic Identity cards / eID.
        /// </summary>
        public static string CertificateBillingType_Simple_S_EID {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_S_EID", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Electronic Seal.
        /// </summary>
        public static string CertificateBillingType_Simple_S_ES {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_S_ES", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Website Authentication for 1 hour.
        /// </summary>
        public static string CertificateBillingType_Simple_S_HH {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_S_HH", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Personal Identity Virtual.
        /// </summary>
        public static string CertificateBillingType_Simple_S_PE {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_S_PE", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to E-mail protection.
        /// </summary>
        public static string CertificateBillingType_Simple_S_SE {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_S_SE", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Supervisor Signature.
        /// </summary>
        public static string CertificateBillingType_Simple_S_SS {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_S_SS", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Website Authentication for 1 year (DV).
        /// </summary>
        public static string CertificateBillingType_Simple_S_SSL_DV {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_S_SSL_DV", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Website Authentication for 1 year (OV).
        /// </summary>
        public static string CertificateBillingType_Simple_S_SSL_SV {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_S_SSL_SV", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Website Authentication.
        /// </summary>
        public static string CertificateBillingType_Simple_S_TW {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_S_TW", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to OCSP certificate issue.
        /// </summary>
        public static string CertificateBillingType_Simple_U_OCSP {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_U_OCSP", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  Timestamp issue.
        /// </summary>
        public static string CertificateBillingType_Simple_U_TSA {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_U_TSA", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string CertificateBillingType_Simple_Unknown {
            get {
                return ResourceManager.GetString("CertificateBillingType_Simple_Unknown", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request mail verification.
        /// </summary>
        public static string CertificateEmailVerification_RequestVerification {
            get {
                return ResourceManager.GetString("CertificateEmailVerification_RequestVerification", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There are emails that cannot be verified in the certificate being issued. Please check the validity of the email(s) and confirm the application to continue.\r\n\r\nUnverified emails: .
        /// </summary>
        public static string CertificateEmailVerificationViewModel_VerifyEmailsAsync_CertificateRequestValidationView_UnverifiedEmailsWarning_Special {
            get {
                return ResourceManager.GetString("CertificateEmailVerificationViewModel_VerifyEmailsAsync_CertificateRequestValidationView_UnverifiedEmailsWarning_Special", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The email in the certificate being issued could not be verified. Please check the validity of the email and confirm the request to continue.\r\n\r\n.
        /// </summary>
        public static string CertificateEmailVerificationViewModel_VerifyEmailsAsync_CertificateRequestValidationView_UnverifiedEmailWarning_Special {
            get {
                return ResourceManager.GetString("CertificateEmailVerificationViewModel_VerifyEmailsAsync_CertificateRequestValidationView" +
                        "_UnverifiedEmailWarning_Special", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Certificate contents download.
        /// </summary>
        public static string CertificateManagementView_CertificateList {
            get {
                return ResourceManager.GetString("CertificateManagementView_CertificateList", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Requested billing type.
        /// </summary>
        public static string CertificateManagementView_CertificateList_CertType_Commercial {
            get {
                return ResourceManager.GetString("CertificateManagementView_CertificateList_CertType_Commercial", resourceCulture) ?? string.Empty;
            }
        }
    }
}
