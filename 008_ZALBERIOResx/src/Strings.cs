#pragma warning disable 1591

namespace ZALBERIO.Resx {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Strings {

        /// <summary>
        /// The quoted key and the property name are independent. Renaming the property leaves the
        /// lookup working. Editing the literal without renaming the matching resource entry makes
        /// this getter return an empty string, and nothing signals the mismatch.
        /// </summary>
        public static string Psd2NcaCodeAttribute_FieldIsRequired {
            get {
                // The null-coalescing fallback makes every property here non-null. If GetString
                // yields null for this key, callers receive string.Empty. So
                // Strings.Psd2NcaCodeAttribute_FieldIsRequired.Length evaluates to 0 instead of
                // throwing NullReferenceException. The price is that an absent entry shows as
                // blank text rather than as an error.
                return ResourceManager.GetString("Psd2NcaCodeAttribute_FieldIsRequired", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// This key shares the FieldIsRequired suffix with the code entry above, but the two are
        /// separate resources. Each culture must supply both, and translating one leaves the other
        /// untouched.
        /// </summary>
        public static string Psd2NcaNameAttribute_FieldIsRequired {
            get {
                return ResourceManager.GetString("Psd2NcaNameAttribute_FieldIsRequired", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// Two keys carry the Psd2NcaNameAttribute prefix. Each is looked up on its own, so one can
        /// resolve while the other falls back to empty in the same culture.
        /// </summary>
        public static string Psd2NcaNameAttribute_InvalidValue {
            get {
                // No value is inserted into the text here. Whatever the stored string contains,
                // including any placeholder, is returned unchanged for the caller to use.
                return ResourceManager.GetString("Psd2NcaNameAttribute_InvalidValue", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// Four keys share the QscdSpecification prefix: Auto, No, None and Yes. A culture that
        /// lacks one of them yields a blank for that entry only, while the other three still
        /// resolve normally.
        /// </summary>
        public static string QscdSpecification_Auto {
            get {
                return ResourceManager.GetString("QscdSpecification_Auto", resourceCulture) ?? string.Empty;
            }
        }

        public static string QscdSpecification_No {
            get {
                return ResourceManager.GetString("QscdSpecification_No", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// None and No are different key strings, each with its own resource entry. Neither is
        /// derived from the other.
        /// </summary>
        public static string QscdSpecification_None {
            get {
                return ResourceManager.GetString("QscdSpecification_None", resourceCulture) ?? string.Empty;
            }
        }

        public static string QscdSpecification_Yes {
            get {
                return ResourceManager.GetString("QscdSpecification_Yes", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// This is the general header key for the view. The DortelorData, InvoiceData and RaData
        /// header keys nearby are separate entries, and none of them is composed from this one.
        /// </summary>
        public static string RecapitulationView_Header {
            get {
                return ResourceManager.GetString("RecapitulationView_Header", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationView_DortelorData_Header {
            get {
                return ResourceManager.GetString("RecapitulationView_DortelorData_Header", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// The Idp identification error is split over three keys, part1 to part3. Each falls back
        /// to empty on its own. If part2 were absent, a caller joining all three would get part1
        /// followed directly by part3, with no exception to show the gap.
        /// </summary>
        public static string RecapitulationView_Idp_Identification_Error_part1 {
            get {
                return ResourceManager.GetString("RecapitulationView_Idp_Identification_Error_part1", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationView_Idp_Identification_Error_part2 {
            get {
                return ResourceManager.GetString("RecapitulationView_Idp_Identification_Error_part2", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// The third part is read independently of the first two. Fetching it does not trigger or
        /// depend on the other two lookups.
        /// </summary>
        public static string RecapitulationView_Idp_Identification_Error_part3 {
            get {
                return ResourceManager.GetString("RecapitulationView_Idp_Identification_Error_part3", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// The success text is a single key, unlike the three-part error message beside it. It can
        /// be read on its own.
        /// </summary>
        public static string RecapitulationView_Idp_Identification_Ok {
            get {
                return ResourceManager.GetString("RecapitulationView_Idp_Identification_Ok", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationView_InvoiceData_Header {
            get {
                return ResourceManager.GetString("RecapitulationView_InvoiceData_Header", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationView_RaData_Header {
            get {
                return ResourceManager.GetString("RecapitulationView_RaData_Header", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// ConvertBool_Yes, ConvertBool_No and ConvertBool_Null are three independent entries. A
        /// translation must supply all three, because a missing one shows as an empty string.
        /// </summary>
        public static string RecapitulationViewModel_ConvertBool_No {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_ConvertBool_No", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_ConvertBool_Null {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_ConvertBool_Null", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_ConvertBool_Yes {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_ConvertBool_Yes", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// This getter adds no number to the days text. Any count shown with it has to be combined
        /// by the caller, using whatever form the stored text takes.
        /// </summary>
        public static string RecapitulationViewModel_ConvertValidity_Days {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_ConvertValidity_Days", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// The error text and the in-progress text for GoNextAsync are distinct keys under the same
        /// prefix. Their only shared feature is the lookup pattern.
        /// </summary>
        public static string RecapitulationViewModel_GoNextAsync_ErrorWhileSendingRequest {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_GoNextAsync_ErrorWhileSendingRequest", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_GoNextAsync_SendingRequest {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_GoNextAsync_SendingRequest", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// Five labels carry the InitDortelorValues prefix: AssumedPrice, PaymentMethod,
        /// SelectedPayparent, WithoutVat and WithVat. Each is resolved separately on every read.
        /// </summary>
        public static string RecapitulationViewModel_InitDortelorValues_AssumedPrice {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitDortelorValues_AssumedPrice", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitDortelorValues_PaymentMethod {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitDortelorValues_PaymentMethod", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// The key keeps the casing Payparent as written. The RequestProcessTree and RequestView
        /// keys further down spell PayParent with a capital P, so the two spellings are different
        /// resource names.
        /// </summary>
        public static string RecapitulationViewModel_InitDortelorValues_SelectedPayparent {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitDortelorValues_SelectedPayparent", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitDortelorValues_WithoutVat {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitDortelorValues_WithoutVat", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitDortelorValues_WithVat {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitDortelorValues_WithVat", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// Recipient and Subscriber are the two InitInvoiceValues keys. They are unrelated lookups
        /// that happen to share a prefix.
        /// </summary>
        public static string RecapitulationViewModel_InitInvoiceValues_Recipient {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitInvoiceValues_Recipient", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitInvoiceValues_Subscriber {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitInvoiceValues_Subscriber", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// The InitRaValues prefix heads the largest group here, twenty-five keys from Address
        /// through Validity. Every one of them is a plain label lookup with the same empty-string
        /// fallback.
        /// </summary>
        public static string RecapitulationViewModel_InitRaValues_Address {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_Address", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitRaValues_BirthNumber {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_BirthNumber", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// The literal must match the resource entry character for character, including its
        /// spelling as written. Any difference makes this property return an empty string.
        /// </summary>
        public static string RecapitulationViewModel_InitRaValues_ComfortCetificate {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_ComfortCetificate", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitRaValues_CopyEmailToCertificate {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_CopyEmailToCertificate", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitRaValues_Country {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_Country", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// This key is resolved like any other label. No date or time value is formatted here; only
        /// the stored text comes back.
        /// </summary>
        public static string RecapitulationViewModel_InitRaValues_DateTimeOfRenewalRequestAcceptance {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_DateTimeOfRenewalRequestAcceptance", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitRaValues_Email {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_Email", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitRaValues_DortelorCardNumber {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_DortelorCardNumber", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// The MPSVIdentificator casing is part of the key. The MPSV and Mpsv forms elsewhere are
        /// different strings, so each needs its own resource entry.
        /// </summary>
        public static string RecapitulationViewModel_InitRaValues_MPSVIdentificator {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_MPSVIdentificator", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitRaValues_Name {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_Name", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitRaValues_PasswordForRevocation {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_PasswordForRevocation", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitRaValues_Phone {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_Phone", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// Pid and PidNumber are separate keys, not one derived from the other. Removing the
        /// shorter entry does not affect the longer one.
        /// </summary>
        public static string RecapitulationViewModel_InitRaValues_Pid {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_Pid", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitRaValues_PidNumber {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_PidNumber", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// The previous certificate and previous commercial certificate serial-number labels are
        /// distinct entries. They should not be merged even though their names overlap.
        /// </summary>
        public static string RecapitulationViewModel_InitRaValues_PreviousCertificateSerialNumber {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_PreviousCertificateSerialNumber", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitRaValues_PreviousCommercialCertificateSerialNumber {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_PreviousCommercialCertificateSerialNumber", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitRaValues_PublishCertificate {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_PublishCertificate", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitRaValues_QscdDeviceId {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_QscdDeviceId", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitRaValues_QscdDeviceSpecification {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_QscdDeviceSpecification", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// This key is spelled with upper-case QSCD, while the two keys above use Qscd. The literal
        /// has to stay exactly as written to find its resource.
        /// </summary>
        public static string RecapitulationViewModel_InitRaValues_QSCDPrivateKeyStorage {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_QSCDPrivateKeyStorage", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitRaValues_SendCertificateAsZip {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_SendCertificateAsZip", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitRaValues_Sid {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_Sid", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitRaValues_SigningCertificateSerialNumber {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_SigningCertificateSerialNumber", resourceCulture) ?? string.Empty;
            }
        }

        public static string RecapitulationViewModel_InitRaValues_Surname {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_Surname", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// This is the last key in the InitRaValues group. Like the others, it reads the current
        /// resourceCulture on each call, so a culture change between reads shows up on the next
        /// read.
        /// </summary>
        public static string RecapitulationViewModel_InitRaValues_Validity {
            get {
                return ResourceManager.GetString("RecapitulationViewModel_InitRaValues_Validity", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// This is one of several FieldIsRequired keys spread across prefixes. Each is its own
        /// resource, so the same wording must be entered per key in every culture.
        /// </summary>
        public static string RequestAcceptanceTime_FieldIsRequired {
            get {
                return ResourceManager.GetString("RequestAcceptanceTime_FieldIsRequired", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// RequestIdNotAssigned has no underscore-separated prefix, like Search further down. The
        /// lookup mechanics are unchanged.
        /// </summary>
        public static string RequestIdNotAssigned {
            get {
                return ResourceManager.GetString("RequestIdNotAssigned", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestProcessTree_Request {
            get {
                return ResourceManager.GetString("RequestProcessTree_Request", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// The step numeral from 1 to 6 is part of each RequestProcessTree_Step key. Renumbering a
        /// step means renaming both the literal and the resource entry, or the label goes blank.
        /// </summary>
        public static string RequestProcessTree_Step_1Check {
            get {
                return ResourceManager.GetString("RequestProcessTree_Step_1Check", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestProcessTree_Step_2FillData {
            get {
                return ResourceManager.GetString("RequestProcessTree_Step_2FillData", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// Step 2 FillData has four sub-keys, Applicant, Hardware, Payment and PayParent, each
        /// extending the Step_2FillData key. The parent text is not reused to build them.
        /// </summary>
        public static string RequestProcessTree_Step_2FillData_Applicant {
            get {
                return ResourceManager.GetString("RequestProcessTree_Step_2FillData_Applicant", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestProcessTree_Step_2FillData_Hardware {
            get {
                return ResourceManager.GetString("RequestProcessTree_Step_2FillData_Hardware", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestProcessTree_Step_2FillData_Payment {
            get {
                return ResourceManager.GetString("RequestProcessTree_Step_2FillData_Payment", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestProcessTree_Step_2FillData_PayParent {
            get {
                return ResourceManager.GetString("RequestProcessTree_Step_2FillData_PayParent", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestProcessTree_Step_3Recapitulation {
            get {
                return ResourceManager.GetString("RequestProcessTree_Step_3Recapitulation", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestProcessTree_Step_4ProcessCa {
            get {
                return ResourceManager.GetString("RequestProcessTree_Step_4ProcessCa", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestProcessTree_Step_5SaveCert {
            get {
                return ResourceManager.GetString("RequestProcessTree_Step_5SaveCert", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestProcessTree_Step_6Finish {
            get {
                return ResourceManager.GetString("RequestProcessTree_Step_6Finish", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// Three keys serve RemoveRequestAsync: the confirmation message, the confirmation title
        /// and the error text. A dialog needing both message and title must read two properties.
        /// </summary>
        public static string RequestProcessTreeViewModel_RemoveRequestAsync_ConfirmDialogMsg {
            get {
                return ResourceManager.GetString("RequestProcessTreeViewModel_RemoveRequestAsync_ConfirmDialogMsg", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestProcessTreeViewModel_RemoveRequestAsync_ConfirmDialogTitle {
            get {
                return ResourceManager.GetString("RequestProcessTreeViewModel_RemoveRequestAsync_ConfirmDialogTitle", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestProcessTreeViewModel_RemoveRequestAsync_Err {
            get {
                return ResourceManager.GetString("RequestProcessTreeViewModel_RemoveRequestAsync_Err", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// The prefix RequestRenewaInfoViewModel differs from the RequestRenewalInfoView prefix
        /// further down. A text search on one does not find the other's seven keys.
        /// </summary>
        public static string RequestRenewaInfoViewModel_GoBack_ErrorWhileGoingBack {
            get {
                return ResourceManager.GetString("RequestRenewaInfoViewModel_GoBack_ErrorWhileGoingBack", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestRenewaInfoViewModel_GoNextAsync_CouldNotLoadRenewalRequestDetails {
            get {
                return ResourceManager.GetString("RequestRenewaInfoViewModel_GoNextAsync_CouldNotLoadRenewalRequestDetails", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestRenewaInfoViewModel_GoNextAsync_ErrorWhileGoingToNextStep {
            get {
                return ResourceManager.GetString("RequestRenewaInfoViewModel_GoNextAsync_ErrorWhileGoingToNextStep", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestRenewaInfoViewModel_InitAsync_InitError {
            get {
                return ResourceManager.GetString("RequestRenewaInfoViewModel_InitAsync_InitError", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// The getter returns the stored text as is, with no identifier inserted. Filling in an id,
        /// if the text expects one, is up to the caller.
        /// </summary>
        public static string RequestRenewaInfoViewModel_InitUnsafeAsync_CouldNotFindPayParentWithId {
            get {
                return ResourceManager.GetString("RequestRenewaInfoViewModel_InitUnsafeAsync_CouldNotFindPayParentWithId", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestRenewaInfoViewModel_InitUnsafeAsync_DownloadingPayParentDetails {
            get {
                return ResourceManager.GetString("RequestRenewaInfoViewModel_InitUnsafeAsync_DownloadingPayParentDetails", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestRenewaInfoViewModel_InitUnsafeAsync_RenewalRequestCannotBeIssuedOnPayParentWithId {
            get {
                return ResourceManager.GetString("RequestRenewaInfoViewModel_InitUnsafeAsync_RenewalRequestCannotBeIssuedOnPayParentWithId", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// Eight keys carry the RequestRenewalInfoView prefix. Each is a separate label that
        /// resolves independently.
        /// </summary>
        public static string RequestRenewalInfoView_Header_Certificate {
            get {
                return ResourceManager.GetString("RequestRenewalInfoView_Header_Certificate", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestRenewalInfoView_PhoneNumber {
            get {
                return ResourceManager.GetString("RequestRenewalInfoView_PhoneNumber", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestRenewalInfoView_PreviousCertificateSn {
            get {
                return ResourceManager.GetString("RequestRenewalInfoView_PreviousCertificateSn", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestRenewalInfoView_PreviousCommercialCertificateSn {
            get {
                return ResourceManager.GetString("RequestRenewalInfoView_PreviousCommercialCertificateSn", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestRenewalInfoView_RequestAcceptanceTime {
            get {
                return ResourceManager.GetString("RequestRenewalInfoView_RequestAcceptanceTime", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestRenewalInfoView_RevocationPassword {
            get {
                return ResourceManager.GetString("RequestRenewalInfoView_RevocationPassword", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestRenewalInfoView_SigningCertificateSn {
            get {
                return ResourceManager.GetString("RequestRenewalInfoView_SigningCertificateSn", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestRenewalInfoView_TakeMpsvFromPreviousCert {
            get {
                return ResourceManager.GetString("RequestRenewalInfoView_TakeMpsvFromPreviousCert", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// Four RequestScreen keys, ClientsCertificate, NewRequest, RequestInProcess and Settings,
        /// share only their prefix and the fallback rule.
        /// </summary>
        public static string RequestScreen_ClientsCertificate {
            get {
                return ResourceManager.GetString("RequestScreen_ClientsCertificate", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestScreen_NewRequest {
            get {
                return ResourceManager.GetString("RequestScreen_NewRequest", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestScreen_RequestInProcess {
            get {
                return ResourceManager.GetString("RequestScreen_RequestInProcess", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestScreen_Settings {
            get {
                return ResourceManager.GetString("RequestScreen_Settings", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestScreenViewModel_SelectRequestAsync_ErrorWhileSelectingRequest {
            get {
                return ResourceManager.GetString("RequestScreenViewModel_SelectRequestAsync_ErrorWhileSelectingRequest", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// This is the one key under its converter prefix. Its result is whatever text the current
        /// culture stores for it, or empty when none is found.
        /// </summary>
        public static string RequestStepToStrKeyConverter_Convert_Created {
            get {
                return ResourceManager.GetString("RequestStepToStrKeyConverter_Convert_Created", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestView_CaProcessing_Header {
            get {
                return ResourceManager.GetString("RequestView_CaProcessing_Header", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// Sixteen keys carry the RequestView_FillData prefix, from BillingData to VatNumber.
        /// Header_Payment and Header_PayParent extend the Header key but are looked up separately.
        /// </summary>
        public static string RequestView_FillData_BillingData {
            get {
                return ResourceManager.GetString("RequestView_FillData_BillingData", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestView_FillData_Card {
            get {
                return ResourceManager.GetString("RequestView_FillData_Card", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestView_FillData_Cash {
            get {
                return ResourceManager.GetString("RequestView_FillData_Cash", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestView_FillData_City {
            get {
                return ResourceManager.GetString("RequestView_FillData_City", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// Several keys end in Country under different prefixes. They are different resources, so
        /// changing one translation leaves the others as they were.
        /// </summary>
        public static string RequestView_FillData_Country {
            get {
                return ResourceManager.GetString("RequestView_FillData_Country", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestView_FillData_Header {
            get {
                return ResourceManager.GetString("RequestView_FillData_Header", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestView_FillData_Header_Payment {
            get {
                return ResourceManager.GetString("RequestView_FillData_Header_Payment", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestView_FillData_Header_PayParent {
            get {
                return ResourceManager.GetString("RequestView_FillData_Header_PayParent", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestView_FillData_Invoice {
            get {
                return ResourceManager.GetString("RequestView_FillData_Invoice", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestView_FillData_OrgIdentifier {
            get {
                return ResourceManager.GetString("RequestView_FillData_OrgIdentifier", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestView_FillData_OrgName {
            get {
                return ResourceManager.GetString("RequestView_FillData_OrgName", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestView_FillData_PaymentType {
            get {
                return ResourceManager.GetString("RequestView_FillData_PaymentType", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestView_FillData_PostalCode {
            get {
                return ResourceManager.GetString("RequestView_FillData_PostalCode", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestView_FillData_Street {
            get {
                return ResourceManager.GetString("RequestView_FillData_Street", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestView_FillData_StreetNumber {
            get {
                return ResourceManager.GetString("RequestView_FillData_StreetNumber", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestView_FillData_VatNumber {
            get {
                return ResourceManager.GetString("RequestView_FillData_VatNumber", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// The operator contact text is split into Part1 and Part2. Each part falls back to empty
        /// independently, just like the three-part Idp message.
        /// </summary>
        public static string RequestView_OperatorContact_Part1 {
            get {
                return ResourceManager.GetString("RequestView_OperatorContact_Part1", resourceCulture) ?? string.Empty;
            }
        }

        public static string RequestView_OperatorContact_Part2 {
            get {
                return ResourceManager.GetString("RequestView_OperatorContact_Part2", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// KcIssuedWithSn and SingleRequest_KcIssuedWithSn are different keys. Choosing between
        /// them is left to callers, and each needs its own entry in every culture.
        /// </summary>
        public static string SaveIssuedCertificateView_KcIssuedWithSn {
            get {
                return ResourceManager.GetString("SaveIssuedCertificateView_KcIssuedWithSn", resourceCulture) ?? string.Empty;
            }
        }

        public static string SaveIssuedCertificateView_MultipleRequests_CertIssuedInfo {
            get {
                return ResourceManager.GetString("SaveIssuedCertificateView_MultipleRequests_CertIssuedInfo", resourceCulture) ?? string.Empty;
            }
        }

        public static string SaveIssuedCertificateView_QcIssuedWithSn {
            get {
                return ResourceManager.GetString("SaveIssuedCertificateView_QcIssuedWithSn", resourceCulture) ?? string.Empty;
            }
        }

        public static string SaveIssuedCertificateView_RequestFinishedCanCloseInfo {
            get {
                return ResourceManager.GetString("SaveIssuedCertificateView_RequestFinishedCanCloseInfo", resourceCulture) ?? string.Empty;
            }
        }

        public static string SaveIssuedCertificateView_SingleRequest_CertIssued {
            get {
                return ResourceManager.GetString("SaveIssuedCertificateView_SingleRequest_CertIssued", resourceCulture) ?? string.Empty;
            }
        }

        public static string SaveIssuedCertificateView_SingleRequest_KcIssuedWithSn {
            get {
                return ResourceManager.GetString("SaveIssuedCertificateView_SingleRequest_KcIssuedWithSn", resourceCulture) ?? string.Empty;
            }
        }

        public static string SaveIssuedCertificateView_SingleRequest_QcIssuedWithSn {
            get {
                return ResourceManager.GetString("SaveIssuedCertificateView_SingleRequest_QcIssuedWithSn", resourceCulture) ?? string.Empty;
            }
        }

        public static string SaveIssuedCertificateView_Title {
            get {
                return ResourceManager.GetString("SaveIssuedCertificateView_Title", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// Seven keys carry the SaveIssuedCertificateViewModel prefix. The CloseRequest title and
        /// the DoYouReallyWantToCloseRequest question are read separately.
        /// </summary>
        public static string SaveIssuedCertificateViewModel_CloseRequestAsync_CloseRequest {
            get {
                return ResourceManager.GetString("SaveIssuedCertificateViewModel_CloseRequestAsync_CloseRequest", resourceCulture) ?? string.Empty;
            }
        }

        public static string SaveIssuedCertificateViewModel_CloseRequestAsync_DoYouReallyWantToCloseRequest {
            get {
                return ResourceManager.GetString("SaveIssuedCertificateViewModel_CloseRequestAsync_DoYouReallyWantToCloseRequest", resourceCulture) ?? string.Empty;
            }
        }

        public static string SaveIssuedCertificateViewModel_CopyCertificateSnToClipBoardAsync_Failed {
            get {
                return ResourceManager.GetString("SaveIssuedCertificateViewModel_CopyCertificateSnToClipBoardAsync_Failed", resourceCulture) ?? string.Empty;
            }
        }

        public static string SaveIssuedCertificateViewModel_ExecuteAutoRunPluginsAsync_LoadingSmartCards {
            get {
                return ResourceManager.GetString("SaveIssuedCertificateViewModel_ExecuteAutoRunPluginsAsync_LoadingSmartCards", resourceCulture) ?? string.Empty;
            }
        }

        public static string SaveIssuedCertificateViewModel_ExecutePluginAsync_ErrorWhileExecutingOutputPlugin {
            get {
                return ResourceManager.GetString("SaveIssuedCertificateViewModel_ExecutePluginAsync_ErrorWhileExecutingOutputPlugin", resourceCulture) ?? string.Empty;
            }
        }

        public static string SaveIssuedCertificateViewModel_GoNextAsync_CertNotSaved {
            get {
                return ResourceManager.GetString("SaveIssuedCertificateViewModel_GoNextAsync_CertNotSaved", resourceCulture) ?? string.Empty;
            }
        }

        public static string SaveIssuedCertificateViewModel_InitAsync_ErrorWhileLoadingRequest {
            get {
                return ResourceManager.GetString("SaveIssuedCertificateViewModel_InitAsync_ErrorWhileLoadingRequest", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// Search is a bare key with no prefix. Its lookup and empty-string fallback match every
        /// other property.
        /// </summary>
        public static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture) ?? string.Empty;
            }
        }

        public static string SecondaryIdentificationDocument_FieldIsRequired {
            get {
                return ResourceManager.GetString("SecondaryIdentificationDocument_FieldIsRequired", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// This prefix names SecurityManager rather than a view. The getter is the same, so the
        /// text is still resolved under resourceCulture.
        /// </summary>
        public static string SecurityManager_LoginAsync_LocationNotSet {
            get {
                return ResourceManager.GetString("SecurityManager_LoginAsync_LocationNotSet", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// Nine keys carry the SelectApplicantDataSetView prefix, with one more under the matching
        /// ViewModel prefix below. All of them are simple label lookups.
        /// </summary>
        public static string SelectApplicantDataSetView_BackToSearch {
            get {
                return ResourceManager.GetString("SelectApplicantDataSetView_BackToSearch", resourceCulture) ?? string.Empty;
            }
        }

        public static string SelectApplicantDataSetView_BirthNumber {
            get {
                return ResourceManager.GetString("SelectApplicantDataSetView_BirthNumber", resourceCulture) ?? string.Empty;
            }
        }

        public static string SelectApplicantDataSetView_City {
            get {
                return ResourceManager.GetString("SelectApplicantDataSetView_City", resourceCulture) ?? string.Empty;
            }
        }

        public static string SelectApplicantDataSetView_Confirm {
            get {
                return ResourceManager.GetString("SelectApplicantDataSetView_Confirm", resourceCulture) ?? string.Empty;
            }
        }

        public static string SelectApplicantDataSetView_Country {
            get {
                return ResourceManager.GetString("SelectApplicantDataSetView_Country", resourceCulture) ?? string.Empty;
            }
        }

        public static string SelectApplicantDataSetView_LoadDataFromCa {
            get {
                return ResourceManager.GetString("SelectApplicantDataSetView_LoadDataFromCa", resourceCulture) ?? string.Empty;
            }
        }

        public static string SelectApplicantDataSetView_Name {
            get {
                return ResourceManager.GetString("SelectApplicantDataSetView_Name", resourceCulture) ?? string.Empty;
            }
        }

        public static string SelectApplicantDataSetView_Pid {
            get {
                return ResourceManager.GetString("SelectApplicantDataSetView_Pid", resourceCulture) ?? string.Empty;
            }
        }

        public static string SelectApplicantDataSetView_StreetAndHouseNumber {
            get {
                return ResourceManager.GetString("SelectApplicantDataSetView_StreetAndHouseNumber", resourceCulture) ?? string.Empty;
            }
        }

        public static string SelectApplicantDataSetViewModel_ApplicantDataSetNotSelectedError {
            get {
                return ResourceManager.GetString("SelectApplicantDataSetViewModel_ApplicantDataSetNotSelectedError", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// Five keys serve the renewal certificate dialog: the CommonName, SerialNumber, Type and
        /// Validity column headers and the SelectCertificate text.
        /// </summary>
        public static string SelectCertificateForRenewalDialogContent_CommonName_Header {
            get {
                return ResourceManager.GetString("SelectCertificateForRenewalDialogContent_CommonName_Header", resourceCulture) ?? string.Empty;
            }
        }

        public static string SelectCertificateForRenewalDialogContent_SelectCertificate {
            get {
                return ResourceManager.GetString("SelectCertificateForRenewalDialogContent_SelectCertificate", resourceCulture) ?? string.Empty;
            }
        }

        public static string SelectCertificateForRenewalDialogContent_SerialNumber_Header {
            get {
                return ResourceManager.GetString("SelectCertificateForRenewalDialogContent_SerialNumber_Header", resourceCulture) ?? string.Empty;
            }
        }

        public static string SelectCertificateForRenewalDialogContent_Type_Header {
            get {
                return ResourceManager.GetString("SelectCertificateForRenewalDialogContent_Type_Header", resourceCulture) ?? string.Empty;
            }
        }

        public static string SelectCertificateForRenewalDialogContent_Validity_Header {
            get {
                return ResourceManager.GetString("SelectCertificateForRenewalDialogContent_Validity_Header", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// AllowedPayParents and DisallowedPayParents are the two SelectPayParentView keys. Each
        /// resolves alone and returns empty when its entry is absent.
        /// </summary>
        public static string SelectPayParentView_AllowedPayParents {
            get {
                return ResourceManager.GetString("SelectPayParentView_AllowedPayParents", resourceCulture) ?? string.Empty;
            }
        }

        public static string SelectPayParentView_DisallowedPayParents {
            get {
                return ResourceManager.GetString("SelectPayParentView_DisallowedPayParents", resourceCulture) ?? string.Empty;
            }
        }
    }
}

#pragma warning restore 1591
