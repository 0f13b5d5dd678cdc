namespace ZALBERIO.Resx {
    
    
    public partial class Strings {
        
        public static string Country_SC {
            get {
                return ResourceManager.GetString("Country_SC", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_SD {
            get {
                return ResourceManager.GetString("Country_SD", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_SE {
            get {
                return ResourceManager.GetString("Country_SE", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_SG {
            get {
                return ResourceManager.GetString("Country_SG", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_SH {
            get {
                return ResourceManager.GetString("Country_SH", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_SI {
            get {
                return ResourceManager.GetString("Country_SI", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_SJ {
            get {
                return ResourceManager.GetString("Country_SJ", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_SK {
            get {
                return ResourceManager.GetString("Country_SK", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_SL {
            get {
                return ResourceManager.GetString("Country_SL", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_SM {
            get {
                return ResourceManager.GetString("Country_SM", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_SN {
            get {
                return ResourceManager.GetString("Country_SN", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_SO {
            get {
                return ResourceManager.GetString("Country_SO", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_SR {
            get {
                return ResourceManager.GetString("Country_SR", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_ST {
            get {
                return ResourceManager.GetString("Country_ST", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_SV {
            get {
                return ResourceManager.GetString("Country_SV", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_SX {
            get {
                return ResourceManager.GetString("Country_SX", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_SY {
            get {
                return ResourceManager.GetString("Country_SY", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_SZ {
            get {
                return ResourceManager.GetString("Country_SZ", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_TC {
            get {
                return ResourceManager.GetString("Country_TC", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_TD {
            get {
                return ResourceManager.GetString("Country_TD", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_TF {
            get {
                return ResourceManager.GetString("Country_TF", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_TG {
            get {
                return ResourceManager.GetString("Country_TG", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_TH {
            get {
                return ResourceManager.GetString("Country_TH", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_TJ {
            get {
                return ResourceManager.GetString("Country_TJ", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_TK {
            get {
                return ResourceManager.GetString("Country_TK", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_TM {
            get {
                return ResourceManager.GetString("Country_TM", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_TN {
            get {
                return ResourceManager.GetString("Country_TN", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_TO {
            get {
                return ResourceManager.GetString("Country_TO", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_TR {
            get {
                return ResourceManager.GetString("Country_TR", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_TT {
            get {
                return ResourceManager.GetString("Country_TT", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_TV {
            get {
                return ResourceManager.GetString("Country_TV", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_TW {
            get {
                return ResourceManager.GetString("Country_TW", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_TZ {
            get {
                return ResourceManager.GetString("Country_TZ", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_UA {
            get {
                return ResourceManager.GetString("Country_UA", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_UG {
            get {
                return ResourceManager.GetString("Country_UG", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_UM {
            get {
                return ResourceManager.GetString("Country_UM", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_US {
            get {
                return ResourceManager.GetString("Country_US", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_UY {
            get {
                return ResourceManager.GetString("Country_UY", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_UZ {
            get {
                return ResourceManager.GetString("Country_UZ", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_VA {
            get {
                return ResourceManager.GetString("Country_VA", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_VC {
            get {
                return ResourceManager.GetString("Country_VC", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_VE {
            get {
                return ResourceManager.GetString("Country_VE", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_VG {
            get {
                return ResourceManager.GetString("Country_VG", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_VI {
            get {
                return ResourceManager.GetString("Country_VI", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_VN {
            get {
                return ResourceManager.GetString("Country_VN", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_VU {
            get {
                return ResourceManager.GetString("Country_VU", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_WF {
            get {
                return ResourceManager.GetString("Country_WF", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_WS {
            get {
                return ResourceManager.GetString("Country_WS", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_YE {
            get {
                return ResourceManager.GetString("Country_YE", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_YT {
            get {
                return ResourceManager.GetString("Country_YT", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_ZA {
            get {
                return ResourceManager.GetString("Country_ZA", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_ZM {
            get {
                return ResourceManager.GetString("Country_ZM", resourceCulture) ?? string.Empty;
            }
        }

        public static string Country_ZW {
            get {
                return ResourceManager.GetString("Country_ZW", resourceCulture) ?? string.Empty;
            }
        }

        public static string CountryAttribute_FieldIsRequired {
            get {
                return ResourceManager.GetString("CountryAttribute_FieldIsRequired", resourceCulture) ?? string.Empty;
            }
        }

        public static string CountryAttribute_Long {
            get {
                return ResourceManager.GetString("CountryAttribute_Long", resourceCulture) ?? string.Empty;
            }
        }

        public static string CreateRequestView_Header {
            get {
                return ResourceManager.GetString("CreateRequestView_Header", resourceCulture) ?? string.Empty;
            }
        }

        public static string CreateRequestView_Section_CreateRequest {
            get {
                return ResourceManager.GetString("CreateRequestView_Section_CreateRequest", resourceCulture) ?? string.Empty;
            }
        }

        public static string CreateRequestView_Section_LoadRequest {
            get {
                return ResourceManager.GetString("CreateRequestView_Section_LoadRequest", resourceCulture) ?? string.Empty;
            }
        }

        public static string Days_0 {
            get {
                return ResourceManager.GetString("Days_0", resourceCulture) ?? string.Empty;
            }
        }

        public static string Days_1 {
            get {
                return ResourceManager.GetString("Days_1", resourceCulture) ?? string.Empty;
            }
        }

        public static string Days_GreaterOrEqual5 {
            get {
                return ResourceManager.GetString("Days_GreaterOrEqual5", resourceCulture) ?? string.Empty;
            }
        }

        public static string Days_LessThan5 {
            get {
                return ResourceManager.GetString("Days_LessThan5", resourceCulture) ?? string.Empty;
            }
        }

        public static string Debug_Bounds {
            get {
                return ResourceManager.GetString("Debug_Bounds", resourceCulture) ?? string.Empty;
            }
        }

        public static string Dialog_No {
            get {
                return ResourceManager.GetString("Dialog_No", resourceCulture) ?? string.Empty;
            }
        }

        public static string Dialog_Select {
            get {
                return ResourceManager.GetString("Dialog_Select", resourceCulture) ?? string.Empty;
            }
        }

        public static string Dialog_Yes {
            get {
                return ResourceManager.GetString("Dialog_Yes", resourceCulture) ?? string.Empty;
            }
        }

        public static string DialogBtn_Understand {
            get {
                return ResourceManager.GetString("DialogBtn_Understand", resourceCulture) ?? string.Empty;
            }
        }

        public static string DialogTitle_Informace {
            get {
                return ResourceManager.GetString("DialogTitle_Informace", resourceCulture) ?? string.Empty;
            }
        }

        public static string DocPreviewDialog_ConfirmInfoMessage {
            get {
                return ResourceManager.GetString("DocPreviewDialog_ConfirmInfoMessage", resourceCulture) ?? string.Empty;
            }
        }

        public static string DocPreviewDialog_PrintBtnText {
            get {
                return ResourceManager.GetString("DocPreviewDialog_PrintBtnText", resourceCulture) ?? string.Empty;
            }
        }

        public static string DocPreviewDialog_Title {
            get {
                return ResourceManager.GetString("DocPreviewDialog_Title", resourceCulture) ?? string.Empty;
            }
        }

        public static string DocumentSigner_NotInitialized {
            get {
                return ResourceManager.GetString("DocumentSigner_NotInitialized", resourceCulture) ?? string.Empty;
            }
        }

        public static string DocumentSigner_OperatorNotLoggedIn {
            get {
                return ResourceManager.GetString("DocumentSigner_OperatorNotLoggedIn", resourceCulture) ?? string.Empty;
            }
        }

        public static string DocumentSigner_TwinsOpraCertRequired {
            get {
                return ResourceManager.GetString("DocumentSigner_TwinsOpraCertRequired", resourceCulture) ?? string.Empty;
            }
        }

        public static string Dot {
            get {
                return ResourceManager.GetString("Dot", resourceCulture) ?? string.Empty;
            }
        }

        public static string EmailAttribute_FieldIsRequired {
            get {
                return ResourceManager.GetString("EmailAttribute_FieldIsRequired", resourceCulture) ?? string.Empty;
            }
        }

        public static string EmailAttribute_InvalidValue {
            get {
                return ResourceManager.GetString("EmailAttribute_InvalidValue", resourceCulture) ?? string.Empty;
            }
        }

        public static string EmailAttribute_Long {
            get {
                return ResourceManager.GetString("EmailAttribute_Long", resourceCulture) ?? string.Empty;
            }
        }

        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture) ?? string.Empty;
            }
        }

        public static string ErrorDetail {
            get {
                return ResourceManager.GetString("ErrorDetail", resourceCulture) ?? string.Empty;
            }
        }

        public static string ErrorsDetail {
            get {
                return ResourceManager.GetString("ErrorsDetail", resourceCulture) ?? string.Empty;
            }
        }

        public static string ExceptionHandler_ConvertToAction_GeneralFormatMsgWithPrefix {
            get {
                return ResourceManager.GetString("ExceptionHandler_ConvertToAction_GeneralFormatMsgWithPrefix", resourceCulture) ?? string.Empty;
            }
        }

        public static string ExceptionHandler_ConvertToAction_NewCertAppNotFound {
            get {
                return ResourceManager.GetString("ExceptionHandler_ConvertToAction_NewCertAppNotFound", resourceCulture) ?? string.Empty;
            }
        }

        public static string ExceptionHandler_ConvertToAction_NewCertErrMsgPrefix {
            get {
                return ResourceManager.GetString("ExceptionHandler_ConvertToAction_NewCertErrMsgPrefix", resourceCulture) ?? string.Empty;
            }
        }

        public static string ExceptionHandler_ConvertToAction_NewCertSpecificConfigNotFound {
            get {
                return ResourceManager.GetString("ExceptionHandler_ConvertToAction_NewCertSpecificConfigNotFound", resourceCulture) ?? string.Empty;
            }
        }

        public static string ExceptionHandler_ConvertToAction_NewCertUnspecifiedError {
            get {
                return ResourceManager.GetString("ExceptionHandler_ConvertToAction_NewCertUnspecifiedError", resourceCulture) ?? string.Empty;
            }
        }

        public static string ExceptionHandler_GeneralErrMessagePrefix {
            get {
                return ResourceManager.GetString("ExceptionHandler_GeneralErrMessagePrefix", resourceCulture) ?? string.Empty;
            }
        }

        public static string ExceptionHandler_WelreNia_LoginIsRequiredForDesiredOperation {
            get {
                return ResourceManager.GetString("ExceptionHandler_WelreNia_LoginIsRequiredForDesiredOperation", resourceCulture) ?? string.Empty;
            }
        }

        public static string ExceptionHandler_WelreNia_NoIssuersReturnedFromCa {
            get {
                return ResourceManager.GetString("ExceptionHandler_WelreNia_NoIssuersReturnedFromCa", resourceCulture) ?? string.Empty;
            }
        }

        public static string ExceptionHandler_WelreNia_NoSmartCardInOpraReader {
            get {
                return ResourceManager.GetString("ExceptionHandler_WelreNia_NoSmartCardInOpraReader", resourceCulture) ?? string.Empty;
            }
        }

        public static string ExceptionHandler_WelreNia_OpraSmartCardChangedDuringLoggedInSession {
            get {
                return ResourceManager.GetString("ExceptionHandler_WelreNia_OpraSmartCardChangedDuringLoggedInSession", resourceCulture) ?? string.Empty;
            }
        }

        public static string ExceptionHandler_WelreNia_SelectedCertificateHasNotHaveOpraRole {
            get {
                return ResourceManager.GetString("ExceptionHandler_WelreNia_SelectedCertificateHasNotHaveOpraRole", resourceCulture) ?? string.Empty;
            }
        }

        public static string ExceptionHandler_WelreNia_SelectedOpraReaderIsNotAllowed {
            get {
                return ResourceManager.GetString("ExceptionHandler_WelreNia_SelectedOpraReaderIsNotAllowed", resourceCulture) ?? string.Empty;
            }
        }

        public static string ExceptionHandler_WelreNia_SelectedReaderIsNotAllowed {
            get {
                return ResourceManager.GetString("ExceptionHandler_WelreNia_SelectedReaderIsNotAllowed", resourceCulture) ?? string.Empty;
            }
        }

        public static string ExceptionHandler_WelreNia_SelectedReaderIsNotAllowedForRenewal {
            get {
                return ResourceManager.GetString("ExceptionHandler_WelreNia_SelectedReaderIsNotAllowedForRenewal", resourceCulture) ?? string.Empty;
            }
        }

        public static string ExceptionHandler_WelreNia_UnexpectedError {
            get {
                return ResourceManager.GetString("ExceptionHandler_WelreNia_UnexpectedError", resourceCulture) ?? string.Empty;
            }
        }

        public static string ExceptionHandler_PluginHashMismatchEx_WrongHash {
            get {
                return ResourceManager.GetString("ExceptionHandler_PluginHashMismatchEx_WrongHash", resourceCulture) ?? string.Empty;
            }
        }

        public static string ExceptionHandler_RaPluginEx_ExecutingPlugin_Part1 {
            get {
                return ResourceManager.GetString("ExceptionHandler_RaPluginEx_ExecutingPlugin_Part1", resourceCulture) ?? string.Empty;
            }
        }

        public static string ExceptionHandler_RaPluginEx_ExecutingPlugin_Part2 {
            get {
                return ResourceManager.GetString("ExceptionHandler_RaPluginEx_ExecutingPlugin_Part2", resourceCulture) ?? string.Empty;
            }
        }

        public static string ExceptionHandler_RaPluginEx_ExecutingPlugin_Part3 {
            get {
                return ResourceManager.GetString("ExceptionHandler_RaPluginEx_ExecutingPlugin_Part3", resourceCulture) ?? string.Empty;
            }
        }

        public static string ExecutePluginAsync_LoadingCertificateRequest {
            get {
                return ResourceManager.GetString("ExecutePluginAsync_LoadingCertificateRequest", resourceCulture) ?? string.Empty;
            }
        }

        public static string FileFilter_AllFiles {
            get {
                return ResourceManager.GetString("FileFilter_AllFiles", resourceCulture) ?? string.Empty;
            }
        }

        public static string FileFilter_EmploymentConfirmation {
            get {
                return ResourceManager.GetString("FileFilter_EmploymentConfirmation", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_ActingOnBehalf {
            get {
                return ResourceManager.GetString("FillApplicantDataView_ActingOnBehalf", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_AddIkMpsv {
            get {
                return ResourceManager.GetString("FillApplicantDataView_AddIkMpsv", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_AobAddress {
            get {
                return ResourceManager.GetString("FillApplicantDataView_AobAddress", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_AobDocumentNumber {
            get {
                return ResourceManager.GetString("FillApplicantDataView_AobDocumentNumber", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_AobDocumentType {
            get {
                return ResourceManager.GetString("FillApplicantDataView_AobDocumentType", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_BirthNumber {
            get {
                return ResourceManager.GetString("FillApplicantDataView_BirthNumber", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_Certificate {
            get {
                return ResourceManager.GetString("FillApplicantDataView_Certificate", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_City {
            get {
                return ResourceManager.GetString("FillApplicantDataView_City", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_CommunicationLanguage {
            get {
                return ResourceManager.GetString("FillApplicantDataView_CommunicationLanguage", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_Contacts {
            get {
                return ResourceManager.GetString("FillApplicantDataView_Contacts", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_CopyEmailInToCertificate {
            get {
                return ResourceManager.GetString("FillApplicantDataView_CopyEmailInToCertificate", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_Country {
            get {
                return ResourceManager.GetString("FillApplicantDataView_Country", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_DocumentForIdentification {
            get {
                return ResourceManager.GetString("FillApplicantDataView_DocumentForIdentification", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_DocumentForIdentification_DocumentIssuer {
            get {
                return ResourceManager.GetString("FillApplicantDataView_DocumentForIdentification_DocumentIssuer", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_DocumentForIdentification_DocumentNumber {
            get {
                return ResourceManager.GetString("FillApplicantDataView_DocumentForIdentification_DocumentNumber", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_DocumentForIdentification_DocumentType {
            get {
                return ResourceManager.GetString("FillApplicantDataView_DocumentForIdentification_DocumentType", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_Email {
            get {
                return ResourceManager.GetString("FillApplicantDataView_Email", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_FirstName {
            get {
                return ResourceManager.GetString("FillApplicantDataView_FirstName", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_Gender {
            get {
                return ResourceManager.GetString("FillApplicantDataView_Gender", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_GetDataFromCA {
            get {
                return ResourceManager.GetString("FillApplicantDataView_GetDataFromCA", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_ChallengePassword {
            get {
                return ResourceManager.GetString("FillApplicantDataView_ChallengePassword", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_IdentityDocuments {
            get {
                return ResourceManager.GetString("FillApplicantDataView_IdentityDocuments", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_LastName {
            get {
                return ResourceManager.GetString("FillApplicantDataView_LastName", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_OtherDocuments {
            get {
                return ResourceManager.GetString("FillApplicantDataView_OtherDocuments", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_PernamentAddress {
            get {
                return ResourceManager.GetString("FillApplicantDataView_PernamentAddress", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_PhoneNumber {
            get {
                return ResourceManager.GetString("FillApplicantDataView_PhoneNumber", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_PublishCertificate {
            get {
                return ResourceManager.GetString("FillApplicantDataView_PublishCertificate", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_RequestAlreadySent {
            get {
                return ResourceManager.GetString("FillApplicantDataView_RequestAlreadySent", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_SecondaryDocument {
            get {
                return ResourceManager.GetString("FillApplicantDataView_SecondaryDocument", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_SendCertInZip {
            get {
                return ResourceManager.GetString("FillApplicantDataView_SendCertInZip", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_Street {
            get {
                return ResourceManager.GetString("FillApplicantDataView_Street", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_TitleAfter {
            get {
                return ResourceManager.GetString("FillApplicantDataView_TitleAfter", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_TitleBefore {
            get {
                return ResourceManager.GetString("FillApplicantDataView_TitleBefore", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillApplicantDataView_ZipCode {
            get {
                return ResourceManager.GetString("FillApplicantDataView_ZipCode", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillData_Error_AtLeastOnePsd2RoleMustBeSelected {
            get {
                return ResourceManager.GetString("FillData_Error_AtLeastOnePsd2RoleMustBeSelected", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillDataView_LoadDataFromCa {
            get {
                return ResourceManager.GetString("FillDataView_LoadDataFromCa", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillDataView_PidIssuingCountry {
            get {
                return ResourceManager.GetString("FillDataView_PidIssuingCountry", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillDataView_PidNumber {
            get {
                return ResourceManager.GetString("FillDataView_PidNumber", resourceCulture) ?? string.Empty;
            }
        }

        public static string FillDataView_PidType {
            get {
                return ResourceManager.GetString("FillDataView_PidType", resourceCulture) ?? string.Empty;
            }
        }

        public static string FirstNameAttribute_FieldIsRequired {
            get {
                return ResourceManager.GetString("FirstNameAttribute_FieldIsRequired", resourceCulture) ?? string.Empty;
            }
        }

        public static string FirstNameAttribute_Long {
            get {
                return ResourceManager.GetString("FirstNameAttribute_Long", resourceCulture) ?? string.Empty;
            }
        }

        public static string FullAddressAttribute_FieldIsRequired {
            get {
                return ResourceManager.GetString("FullAddressAttribute_FieldIsRequired", resourceCulture) ?? string.Empty;
            }
        }

        public static string FullAddressAttribute_Long {
            get {
                return ResourceManager.GetString("FullAddressAttribute_Long", resourceCulture) ?? string.Empty;
            }
        }

        public static string Gender_F {
            get {
                return ResourceManager.GetString("Gender_F", resourceCulture) ?? string.Empty;
            }
        }

        public static string Gender_M {
            get {
                return ResourceManager.GetString("Gender_M", resourceCulture) ?? string.Empty;
            }
        }

        public static string GetPayParentsAsync_DownloadingPayParents {
            get {
                return ResourceManager.GetString("GetPayParentsAsync_DownloadingPayParents", resourceCulture) ?? string.Empty;
            }
        }

        public static string Group_CertificateRenewal {
            get {
                return ResourceManager.GetString("Group_CertificateRenewal", resourceCulture) ?? string.Empty;
            }
        }

        public static string HouseNumberAttribute_FieldIsRequired {
            get {
                return ResourceManager.GetString("HouseNumberAttribute_FieldIsRequired", resourceCulture) ?? string.Empty;
            }
        }

        public static string HouseNumberAttribute_InvalidValue {
            get {
                return ResourceManager.GetString("HouseNumberAttribute_InvalidValue", resourceCulture) ?? string.Empty;
            }
        }

        public static string HouseNumberAttribute_Long {
            get {
                return ResourceManager.GetString("HouseNumberAttribute_Long", resourceCulture) ?? string.Empty;
            }
        }

        public static string ChallengePasswordAttribute_FieldIsRequired {
            get {
                return ResourceManager.GetString("ChallengePasswordAttribute_FieldIsRequired", resourceCulture) ?? string.Empty;
            }
        }

        public static string ChallengePasswordAttribute_InvalidValue {
            get {
                return ResourceManager.GetString("ChallengePasswordAttribute_InvalidValue", resourceCulture) ?? string.Empty;
            }
        }

        public static string ChallengePasswordAttribute_Long {
            get {
                return ResourceManager.GetString("ChallengePasswordAttribute_Long", resourceCulture) ?? string.Empty;
            }
        }

        public static string ChallengePasswordAttribute_Short {
            get {
                return ResourceManager.GetString("ChallengePasswordAttribute_Short", resourceCulture) ?? string.Empty;
            }
        }

        public static string DortelorIssuerViewModel_DortelorIssuerViewModel_DateOfExpiration {
            get {
                return ResourceManager.GetString("DortelorIssuerViewModel_DortelorIssuerViewModel_DateOfExpiration", resourceCulture) ?? string.Empty;
            }
        }

        public static string DortelorIssuerViewModel_DortelorIssuerViewModel_DaysToExpiration {
            get {
                return ResourceManager.GetString("DortelorIssuerViewModel_DortelorIssuerViewModel_DaysToExpiration", resourceCulture) ?? string.Empty;
            }
        }

        public static string DortelorIssuerViewModel_DortelorIssuerViewModel_SerialNumber {
            get {
                return ResourceManager.GetString("DortelorIssuerViewModel_DortelorIssuerViewModel_SerialNumber", resourceCulture) ?? string.Empty;
            }
        }

        public static string IUnderstand {
            get {
                return ResourceManager.GetString("IUnderstand", resourceCulture) ?? string.Empty;
            }
        }

        public static string KeyType_ECDSA {
            get {
                return ResourceManager.GetString("KeyType_ECDSA", resourceCulture) ?? string.Empty;
            }
        }

        public static string KeyType_RSA {
            get {
                return ResourceManager.GetString("KeyType_RSA", resourceCulture) ?? string.Empty;
            }
        }

        public static string Language_cs {
            get {
                return ResourceManager.GetString("Language_cs", resourceCulture) ?? string.Empty;
            }
        }

        public static string Language_en {
            get {
                return ResourceManager.GetString("Language_en", resourceCulture) ?? string.Empty;
            }
        }

        public static string Language_sk {
            get {
                return ResourceManager.GetString("Language_sk", resourceCulture) ?? string.Empty;
            }
        }

        public static string LastNameAttribute_FieldIsRequired {
            get {
                return ResourceManager.GetString("LastNameAttribute_FieldIsRequired", resourceCulture) ?? string.Empty;
            }
        }

        public static string LastNameAttribute_Long {
            get {
                return ResourceManager.GetString("LastNameAttribute_Long", resourceCulture) ?? string.Empty;
            }
        }

        public static string LoadCertificatesAsync_OperatorSmartCardNotFoundMessage_part1 {
            get {
                return ResourceManager.GetString("LoadCertificatesAsync_OperatorSmartCardNotFoundMessage_part1", resourceCulture) ?? string.Empty;
            }
        }

        public static string LoadCertificatesAsync_OperatorSmartCardNotFoundMessage_part2 {
            get {
                return ResourceManager.GetString("LoadCertificatesAsync_OperatorSmartCardNotFoundMessage_part2", resourceCulture) ?? string.Empty;
            }
        }

        public static string LoadCertificatesAsync_ReloadCertificatesQuestion_ {
            get {
                return ResourceManager.GetString("LoadCertificatesAsync_ReloadCertificatesQuestion_", resourceCulture) ?? string.Empty;
            }
        }

        public static string LoadCertificatesAsync_ReloadCertificatesQuestion_Title {
            get {
                return ResourceManager.GetString("LoadCertificatesAsync_ReloadCertificatesQuestion_Title", resourceCulture) ?? string.Empty;
            }
        }

        public static string LoadRequestViewModel_ExecutePluginAsync_CouldNotGetCaRequestId {
            get {
                return ResourceManager.GetString("LoadRequestViewModel_ExecutePluginAsync_CouldNotGetCaRequestId", resourceCulture) ?? string.Empty;
            }
        }

        public static string LoadRequestViewModel_ExecutePluginAsync_ErrorWhileLoadingRequest {
            get {
                return ResourceManager.GetString("LoadRequestViewModel_ExecutePluginAsync_ErrorWhileLoadingRequest", resourceCulture) ?? string.Empty;
            }
        }
    }
}
