namespace ZALBERIO.Resx {
    public partial class Strings {

        public static string LoginScreen_BtnLogin {
            get {
                return ResourceManager.GetString("LoginScreen_BtnLogin", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginScreen_BtnOpraSettings {
            get {
                return ResourceManager.GetString("LoginScreen_BtnOpraSettings", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginScreen_CodeRA {
            get {
                return ResourceManager.GetString("LoginScreen_CodeRA", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginScreen_Operator {
            get {
                return ResourceManager.GetString("LoginScreen_Operator", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginScreen_OpraLoginTitle {
            get {
                return ResourceManager.GetString("LoginScreen_OpraLoginTitle", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_BeginLoginAsync_LoginFailedPrefix {
            get {
                return ResourceManager.GetString("LoginViewModel_BeginLoginAsync_LoginFailedPrefix", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_BeginLoginAsync_LoginFailedSuffix {
            get {
                return ResourceManager.GetString("LoginViewModel_BeginLoginAsync_LoginFailedSuffix", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_CompleteLoginAsync_LoadingPlugins {
            get {
                return ResourceManager.GetString("LoginViewModel_CompleteLoginAsync_LoadingPlugins", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_CompleteLoginAsync_LoadingQscdDevices {
            get {
                return ResourceManager.GetString("LoginViewModel_CompleteLoginAsync_LoadingQscdDevices", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_CompleteLoginAsync_LoggingOperator {
            get {
                return ResourceManager.GetString("LoginViewModel_CompleteLoginAsync_LoggingOperator", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_CompleteLoginAsync_UpdatingOpraCert {
            get {
                return ResourceManager.GetString("LoginViewModel_CompleteLoginAsync_UpdatingOpraCert", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_GetRaCodesAsync_LoadingRaCodes {
            get {
                return ResourceManager.GetString("LoginViewModel_GetRaCodesAsync_LoadingRaCodes", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_GetRaCodesAsync_NoAllowedCertTypes {
            get {
                return ResourceManager.GetString("LoginViewModel_GetRaCodesAsync_NoAllowedCertTypes", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_GetRaCodesAsync_NoRaCodes {
            get {
                return ResourceManager.GetString("LoginViewModel_GetRaCodesAsync_NoRaCodes", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_GetRaCodesAsync_OperatorCheck {
            get {
                return ResourceManager.GetString("LoginViewModel_GetRaCodesAsync_OperatorCheck", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_HandleSecurityExceptionAsync_InsertCard {
            get {
                return ResourceManager.GetString("LoginViewModel_HandleSecurityExceptionAsync_InsertCard", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_HandleSecurityExceptionAsync_LoginFailedDlgMsg {
            get {
                return ResourceManager.GetString("LoginViewModel_HandleSecurityExceptionAsync_LoginFailedDlgMsg", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_HandleSecurityExceptionAsync_LoginFailedDlgTitle {
            get {
                return ResourceManager.GetString("LoginViewModel_HandleSecurityExceptionAsync_LoginFailedDlgTitle", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_HandleSecurityExceptionAsync_OpraCardChangedDlgMsg {
            get {
                return ResourceManager.GetString("LoginViewModel_HandleSecurityExceptionAsync_OpraCardChangedDlgMsg", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_HandleSecurityExceptionAsync_OpraCardChangedDlgTitle {
            get {
                return ResourceManager.GetString("LoginViewModel_HandleSecurityExceptionAsync_OpraCardChangedDlgTitle", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_HandleSecurityExceptionAsync_OpraSmartCardNotFound {
            get {
                return ResourceManager.GetString("LoginViewModel_HandleSecurityExceptionAsync_OpraSmartCardNotFound", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_InitAsync_DownloadingCaCerts {
            get {
                return ResourceManager.GetString("LoginViewModel_InitAsync_DownloadingCaCerts", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_InitAsync_ErrorWhileAppInit {
            get {
                return ResourceManager.GetString("LoginViewModel_InitAsync_ErrorWhileAppInit", resourceCulture) ?? string.Empty; 
            }
        }
        public static string LoginViewModel_InitAsync_CheckDb {
            get {
                return ResourceManager.GetString("LoginViewModel_InitAsync_CheckDb", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_InitAsync_InitializingSigner {
            get {
                return ResourceManager.GetString("LoginViewModel_InitAsync_InitializingSigner", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_InitAsync_LoadingUsedOpraCerts {
            get {
                return ResourceManager.GetString("LoginViewModel_InitAsync_LoadingUsedOpraCerts", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_LoginViewModel_InitDesc {
            get {
                return ResourceManager.GetString("LoginViewModel_LoginViewModel_InitDesc", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string LoginViewModel_LoginViewModel_InitHeader {
            get {
                return ResourceManager.GetString("LoginViewModel_LoginViewModel_InitHeader", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string MainWindow_CreateHelpdeskFile {
            get {
                return ResourceManager.GetString("MainWindow_CreateHelpdeskFile", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string MainWindowView_ReqList {
            get {
                return ResourceManager.GetString("MainWindowView_ReqList", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string MainWindowView_UpperPart {
            get {
                return ResourceManager.GetString("MainWindowView_UpperPart", resourceCulture) ?? string.Empty; 
            }
        }
        public static string MainWindowViewModel_CreateHelpDeskFileAsync_CreatingDiagFile {
            get {
                return ResourceManager.GetString("MainWindowViewModel_CreateHelpDeskFileAsync_CreatingDiagFile", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string MainWindowViewModel_CreateHelpDeskFileAsync_ErrorWileCreatingDiagFile {
            get {
                return ResourceManager.GetString("MainWindowViewModel_CreateHelpDeskFileAsync_ErrorWileCreatingDiagFile", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string MainWindowViewModel_CreateHelpDeskFileAsync_SelectFolderToCreateDiagFile {
            get {
                return ResourceManager.GetString("MainWindowViewModel_CreateHelpDeskFileAsync_SelectFolderToCreateDiagFile", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string MainWindowViewModel_OnStartupFailedAsync_ErrorWhileStartingApplication {
            get {
                return ResourceManager.GetString("MainWindowViewModel_OnStartupFailedAsync_ErrorWhileStartingApplication", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Mandate_DocumentIssuer {
            get {
                return ResourceManager.GetString("Mandate_DocumentIssuer", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Mandate_DocumentNumber {
            get {
                return ResourceManager.GetString("Mandate_DocumentNumber", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Mandate_DocumentType {
            get {
                return ResourceManager.GetString("Mandate_DocumentType", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Mandate_IDC_SerialNumber {
            get {
                return ResourceManager.GetString("Mandate_IDC_SerialNumber", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Mandate_NTR_SerialNumber {
            get {
                return ResourceManager.GetString("Mandate_NTR_SerialNumber", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Mandate_PAS_SerialNumber {
            get {
                return ResourceManager.GetString("Mandate_PAS_SerialNumber", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Mandate_PNO_SerialNumber {
            get {
                return ResourceManager.GetString("Mandate_PNO_SerialNumber", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Mandate_SZ_SerialNumber {
            get {
                return ResourceManager.GetString("Mandate_SZ_SerialNumber", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Mandate_VAT_SerialNumber {
            get {
                return ResourceManager.GetString("Mandate_VAT_SerialNumber", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string MandateRequestItems_Mandant {
            get {
                return ResourceManager.GetString("MandateRequestItems_Mandant", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string MandateRequestItems_Mandatary {
            get {
                return ResourceManager.GetString("MandateRequestItems_Mandatary", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Mpsv_false {
            get {
                return ResourceManager.GetString("Mpsv_false", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Mpsv_null {
            get {
                return ResourceManager.GetString("Mpsv_null", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Mpsv_true {
            get {
                return ResourceManager.GetString("Mpsv_true", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string MpsvAttribute_FieldIsRequired {
            get {
                return ResourceManager.GetString("MpsvAttribute_FieldIsRequired", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Navigation_GoBack_ErrorMessage {
            get {
                return ResourceManager.GetString("Navigation_GoBack_ErrorMessage", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Navigation_GoNext_ErrorMessage {
            get {
                return ResourceManager.GetString("Navigation_GoNext_ErrorMessage", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string NiaPersonalIdentificationDocumentType_BridgingResidenceSticker {
            get {
                return ResourceManager.GetString("NiaPersonalIdentificationDocumentType_BridgingResidenceSticker", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string NiaPersonalIdentificationDocumentType_IdCard {
            get {
                return ResourceManager.GetString("NiaPersonalIdentificationDocumentType_IdCard", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string NiaPersonalIdentificationDocumentType_Passport {
            get {
                return ResourceManager.GetString("NiaPersonalIdentificationDocumentType_Passport", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string NiaPersonalIdentificationDocumentType_PermanentResidencePermit {
            get {
                return ResourceManager.GetString("NiaPersonalIdentificationDocumentType_PermanentResidencePermit", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string NiaPersonalIdentificationDocumentType_ResidencePermit {
            get {
                return ResourceManager.GetString("NiaPersonalIdentificationDocumentType_ResidencePermit", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string NiaPersonalIdentificationDocumentType_TemporaryResidencePermit {
            get {
                return ResourceManager.GetString("NiaPersonalIdentificationDocumentType_TemporaryResidencePermit", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string NiaPersonalIdentificationDocumentType_TravelDocument {
            get {
                return ResourceManager.GetString("NiaPersonalIdentificationDocumentType_TravelDocument", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string NiaPersonalIdentificationDocumentType_VisaSticker {
            get {
                return ResourceManager.GetString("NiaPersonalIdentificationDocumentType_VisaSticker", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string NotFound {
            get {
                return ResourceManager.GetString("NotFound", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_0_9_2342_19200300_100_1_25 {
            get {
                return ResourceManager.GetString("Oid_0_9_2342_19200300_100_1_25", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_1_2_840_113549_1_9_1 {
            get {
                return ResourceManager.GetString("Oid_1_2_840_113549_1_9_1", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_0 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_0", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_1 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_1", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_10 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_10", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_11 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_11", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_12 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_12", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_13 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_13", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_14 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_14", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_15 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_15", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_16 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_16", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_17 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_17", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_18 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_18", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_19 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_19", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_2 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_2", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_20 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_20", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_3 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_3", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_4 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_4", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_41 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_41", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_42 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_42", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_5 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_5", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_6 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_6", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_7 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_7", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_8 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_8", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_9 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_9", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_2_5_4_97 {
            get {
                return ResourceManager.GetString("Oid_2_5_4_97", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_null {
            get {
                return ResourceManager.GetString("Oid_null", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Oid_TimeValidity {
            get {
                return ResourceManager.GetString("Oid_TimeValidity", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string OnlyDigitsAttribute_OnlyDigits {
            get {
                return ResourceManager.GetString("OnlyDigitsAttribute_OnlyDigits", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string OpenFileDialog_Title {
            get {
                return ResourceManager.GetString("OpenFileDialog_Title", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string OperatorInfoCard_CertificateSerialNumber {
            get {
                return ResourceManager.GetString("OperatorInfoCard_CertificateSerialNumber", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string OperatorInfoCard_CertificateValidity {
            get {
                return ResourceManager.GetString("OperatorInfoCard_CertificateValidity", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string OperatorInfoCard_Login {
            get {
                return ResourceManager.GetString("OperatorInfoCard_Login", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string OperatorInfoCard_Logout {
            get {
                return ResourceManager.GetString("OperatorInfoCard_Logout", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string OrgCountryAttribute_FieldIsRequired {
            get {
                return ResourceManager.GetString("OrgCountryAttribute_FieldIsRequired", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string OrgCountryAttribute_Long {
            get {
                return ResourceManager.GetString("OrgCountryAttribute_Long", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string OrgNameAttribute_FieldIsRequired {
            get {
                return ResourceManager.GetString("OrgNameAttribute_FieldIsRequired", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string OrgNameAttribute_Long {
            get {
                return ResourceManager.GetString("OrgNameAttribute_Long", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PaymentView_RequestAlreadySent {
            get {
                return ResourceManager.GetString("PaymentView_RequestAlreadySent", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PersonalIdentificationDocumentType_IdCard {
            get {
                return ResourceManager.GetString("PersonalIdentificationDocumentType_IdCard", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PersonalIdentificationDocumentType_Passport {
            get {
                return ResourceManager.GetString("PersonalIdentificationDocumentType_Passport", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PhoneAttribute_InvalidValue {
            get {
                return ResourceManager.GetString("PhoneAttribute_InvalidValue", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PhoneAttribute_Long {
            get {
                return ResourceManager.GetString("PhoneAttribute_Long", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PidIssuingCountryAttribute_FieldIsRequired {
            get {
                return ResourceManager.GetString("PidIssuingCountryAttribute_FieldIsRequired", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PidIssuingCountryAttribute_Long {
            get {
                return ResourceManager.GetString("PidIssuingCountryAttribute_Long", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PidIssuingCountryNotSelected {
            get {
                return ResourceManager.GetString("PidIssuingCountryNotSelected", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PidTypeAttribute_FieldIsRequired {
            get {
                return ResourceManager.GetString("PidTypeAttribute_FieldIsRequired", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PidValueAttribute_FieldIsRequired {
            get {
                return ResourceManager.GetString("PidValueAttribute_FieldIsRequired", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PidValueAttribute_Long {
            get {
                return ResourceManager.GetString("PidValueAttribute_Long", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PleaseWait {
            get {
                return ResourceManager.GetString("PleaseWait", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PluginsHelper_CreateRenewalRequestAsync_CreatingRequestInNewCert {
            get {
                return ResourceManager.GetString("PluginsHelper_CreateRenewalRequestAsync_CreatingRequestInNewCert", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PluginsHelper_LoadingSmartCards {
            get {
                return ResourceManager.GetString("PluginsHelper_LoadingSmartCards", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PluginsHelper_NoSmartCardFound {
            get {
                return ResourceManager.GetString("PluginsHelper_NoSmartCardFound", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PluginsHelper_SelectRenewalCertificateAsync_CertificateForRenewalFoundOnCard {
            get {
                return ResourceManager.GetString("PluginsHelper_SelectRenewalCertificateAsync_CertificateForRenewalFoundOnCard", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PluginsHelper_SelectRenewalCertificateAsync_CertificateSelection {
            get {
                return ResourceManager.GetString("PluginsHelper_SelectRenewalCertificateAsync_CertificateSelection", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PluginsHelper_SelectRenewalCertificateAsync_InitialCertificate {
            get {
                return ResourceManager.GetString("PluginsHelper_SelectRenewalCertificateAsync_InitialCertificate", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PluginsHelper_SelectRenewalCertificateAsync_RenewCertificate {
            get {
                return ResourceManager.GetString("PluginsHelper_SelectRenewalCertificateAsync_RenewCertificate", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PluginsHelper_SelectSmartCard {
            get {
                return ResourceManager.GetString("PluginsHelper_SelectSmartCard", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PluginsHelper_SelectSmartCardToCreateRequest {
            get {
                return ResourceManager.GetString("PluginsHelper_SelectSmartCardToCreateRequest", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PostalCodeAttribute_FieldIsRequired {
            get {
                return ResourceManager.GetString("PostalCodeAttribute_FieldIsRequired", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PostalCodeAttribute_InvalidValue {
            get {
                return ResourceManager.GetString("PostalCodeAttribute_InvalidValue", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PostalCodeAttribute_Long {
            get {
                return ResourceManager.GetString("PostalCodeAttribute_Long", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PrintingService_PrintAttachment_OtherError {
            get {
                return ResourceManager.GetString("PrintingService_PrintAttachment_OtherError", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PrintingService_PrintAttachment_PrinterUnavailable {
            get {
                return ResourceManager.GetString("PrintingService_PrintAttachment_PrinterUnavailable", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PrintingService_PrintAttachmentsAsync_MultipleAttachments {
            get {
                return ResourceManager.GetString("PrintingService_PrintAttachmentsAsync_MultipleAttachments", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PrintProtocolView_Send {
            get {
                return ResourceManager.GetString("PrintProtocolView_Send", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PrintProtocolViewModel_PrintProtocolAsync_DownloadingNoSensitiveProtocol {
            get {
                return ResourceManager.GetString("PrintProtocolViewModel_PrintProtocolAsync_DownloadingNoSensitiveProtocol", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PrintProtocolViewModel_PrintProtocolAsync_MessageError {
            get {
                return ResourceManager.GetString("PrintProtocolViewModel_PrintProtocolAsync_MessageError", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PrintProtocolViewModel_PrintProtocolAsync_NullProtocol {
            get {
                return ResourceManager.GetString("PrintProtocolViewModel_PrintProtocolAsync_NullProtocol", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PrintProtocolViewModel_PrintProtocolAsync_PrintIsBeingStarted {
            get {
                return ResourceManager.GetString("PrintProtocolViewModel_PrintProtocolAsync_PrintIsBeingStarted", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PrintProtocolViewModel_SendProtocolAsync_GoNextError {
            get {
                return ResourceManager.GetString("PrintProtocolViewModel_SendProtocolAsync_GoNextError", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PrintProtocolViewModel_SendProtocolAsync_SendError {
            get {
                return ResourceManager.GetString("PrintProtocolViewModel_SendProtocolAsync_SendError", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PrintProtocolViewModel_ShowProtocolPreviewAsync_MessageError {
            get {
                return ResourceManager.GetString("PrintProtocolViewModel_ShowProtocolPreviewAsync_MessageError", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PrintProtocolViewModel_ShowProtocolPreviewAsync_NullProtocol {
            get {
                return ResourceManager.GetString("PrintProtocolViewModel_ShowProtocolPreviewAsync_NullProtocol", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string PrintWaitDialog_Message {
            get {
                return ResourceManager.GetString("PrintWaitDialog_Message", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Profile_Request_DALNEVIO_ELB {
            get {
                return ResourceManager.GetString("Profile_Request_DALNEVIO_ELB", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Profile_Request_DALNEVIO_FLEXIMS {
            get {
                return ResourceManager.GetString("Profile_Request_DALNEVIO_FLEXIMS", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Profile_Request_DALNEVIO_REMOTESIGN {
            get {
                return ResourceManager.GetString("Profile_Request_DALNEVIO_REMOTESIGN", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Profile_Request_EMPLOYEE {
            get {
                return ResourceManager.GetString("Profile_Request_EMPLOYEE", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Profile_Request_EMPLOYEE_PROJECT {
            get {
                return ResourceManager.GetString("Profile_Request_EMPLOYEE_PROJECT", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Profile_Request_GOVERNMENT_AUTHORITY_ORG {
            get {
                return ResourceManager.GetString("Profile_Request_GOVERNMENT_AUTHORITY_ORG", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Profile_Request_LEGAL_ENTITY {
            get {
                return ResourceManager.GetString("Profile_Request_LEGAL_ENTITY", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Profile_Request_MANDATE {
            get {
                return ResourceManager.GetString("Profile_Request_MANDATE", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Profile_Request_NATURAL_PERSON {
            get {
                return ResourceManager.GetString("Profile_Request_NATURAL_PERSON", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Profile_Request_NATURAL_PERSON_TITLE {
            get {
                return ResourceManager.GetString("Profile_Request_NATURAL_PERSON_TITLE", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Profile_Request_PSEUDONYM {
            get {
                return ResourceManager.GetString("Profile_Request_PSEUDONYM", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Profile_Request_RA_OPERATOR {
            get {
                return ResourceManager.GetString("Profile_Request_RA_OPERATOR", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Profile_Request_REMOTESIGN_DESKTOP {
            get {
                return ResourceManager.GetString("Profile_Request_REMOTESIGN_DESKTOP", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Profile_Request_REMOTESIGN_MOBILE {
            get {
                return ResourceManager.GetString("Profile_Request_REMOTESIGN_MOBILE", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Profile_Request_SEFIRA_REMOTESIGN {
            get {
                return ResourceManager.GetString("Profile_Request_SEFIRA_REMOTESIGN", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Profile_Request_SELF_EMPLOYED {
            get {
                return ResourceManager.GetString("Profile_Request_SELF_EMPLOYED", resourceCulture) ?? string.Empty; 
            }
        }
        
        public static string Profile_Request_SERVER {
            get {
                return ResourceManager.GetString("Profile_Request_SERVER", resourceCulture) ?? string.Empty; 
            }
        }
    }
}
