namespace ZALBERIO.Resx {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Strings {
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_CertificateList_CertType_Twins&apos;.
        /// </summary>
        public static string CertificateManagementView_CertificateList_CertType_Twins {
            get {
                return ResourceManager.GetString("CertificateManagementView_CertificateList_CertType_Twins", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_CertificateList_DaysLeft_part1&apos;.
        /// </summary>
        public static string CertificateManagementView_CertificateList_DaysLeft_part1 {
            get {
                return ResourceManager.GetString("CertificateManagementView_CertificateList_DaysLeft_part1", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_CertificateList_DaysLeft_part2&apos;.
        /// </summary>
        public static string CertificateManagementView_CertificateList_DaysLeft_part2 {
            get {
                return ResourceManager.GetString("CertificateManagementView_CertificateList_DaysLeft_part2", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_CertificateList_Header_Name&apos;.
        /// </summary>
        public static string CertificateManagementView_CertificateList_Header_Name {
            get {
                return ResourceManager.GetString("CertificateManagementView_CertificateList_Header_Name", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_CertificateList_Header_SerialNumber&apos;.
        /// </summary>
        public static string CertificateManagementView_CertificateList_Header_SerialNumber {
            get {
                return ResourceManager.GetString("CertificateManagementView_CertificateList_Header_SerialNumber", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_CertificateList_Header_Type&apos;.
        /// </summary>
        public static string CertificateManagementView_CertificateList_Header_Type {
            get {
                return ResourceManager.GetString("CertificateManagementView_CertificateList_Header_Type", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_CertificateList_Header_Validity&apos;.
        /// </summary>
        public static string CertificateManagementView_CertificateList_Header_Validity {
            get {
                return ResourceManager.GetString("CertificateManagementView_CertificateList_Header_Validity", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_CertificateManagementView_CspType_Description_SecureStore_part2&apos;.
        /// </summary>
        public static string CertificateManagementView_CertificateManagementView_CspType_Description_SecureStore_part2 {
            get {
                return ResourceManager.GetString("CertificateManagementView_CertificateManagementView_CspType_Description_SecureStore_part2", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_Column_SerialNumber_Content&apos;.
        /// </summary>
        public static string CertificateManagementView_Column_SerialNumber_Content {
            get {
                return ResourceManager.GetString("CertificateManagementView_Column_SerialNumber_Content", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_CspType_Description_SecureStore_part1&apos;.
        /// </summary>
        public static string CertificateManagementView_CspType_Description_SecureStore_part1 {
            get {
                return ResourceManager.GetString("CertificateManagementView_CspType_Description_SecureStore_part1", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_CspType_Description_SecureStore_part3&apos;.
        /// </summary>
        public static string CertificateManagementView_CspType_Description_SecureStore_part3 {
            get {
                return ResourceManager.GetString("CertificateManagementView_CspType_Description_SecureStore_part3", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_CspType_Description_Windows_part1&apos;.
        /// </summary>
        public static string CertificateManagementView_CspType_Description_Windows_part1 {
            get {
                return ResourceManager.GetString("CertificateManagementView_CspType_Description_Windows_part1", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_CspType_Subtitle_SecureStore&apos;.
        /// </summary>
        public static string CertificateManagementView_CspType_Subtitle_SecureStore {
            get {
                return ResourceManager.GetString("CertificateManagementView_CspType_Subtitle_SecureStore", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_CspType_Subtitle_Windows&apos;.
        /// </summary>
        public static string CertificateManagementView_CspType_Subtitle_Windows {
            get {
                return ResourceManager.GetString("CertificateManagementView_CspType_Subtitle_Windows", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_CspType_Title&apos;.
        /// </summary>
        public static string CertificateManagementView_CspType_Title {
            get {
                return ResourceManager.GetString("CertificateManagementView_CspType_Title", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_Error_NoOpraCertificatesFound&apos;.
        /// </summary>
        public static string CertificateManagementView_Error_NoOpraCertificatesFound {
            get {
                return ResourceManager.GetString("CertificateManagementView_Error_NoOpraCertificatesFound", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_Login_Tooltip&apos;.
        /// </summary>
        public static string CertificateManagementView_Login_Tooltip {
            get {
                return ResourceManager.GetString("CertificateManagementView_Login_Tooltip", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_LoginAlert&apos;.
        /// </summary>
        public static string CertificateManagementView_LoginAlert {
            get {
                return ResourceManager.GetString("CertificateManagementView_LoginAlert", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_Logout_Tooltip&apos;.
        /// </summary>
        public static string CertificateManagementView_Logout_Tooltip {
            get {
                return ResourceManager.GetString("CertificateManagementView_Logout_Tooltip", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_PageTitle&apos;.
        /// </summary>
        public static string CertificateManagementView_PageTitle {
            get {
                return ResourceManager.GetString("CertificateManagementView_PageTitle", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_RaParameters_NotLoggedInInfo&apos;.
        /// </summary>
        public static string CertificateManagementView_RaParameters_NotLoggedInInfo {
            get {
                return ResourceManager.GetString("CertificateManagementView_RaParameters_NotLoggedInInfo", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_RaParameters_RaCode&apos;.
        /// </summary>
        public static string CertificateManagementView_RaParameters_RaCode {
            get {
                return ResourceManager.GetString("CertificateManagementView_RaParameters_RaCode", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_RaParameters_RaLocation&apos;.
        /// </summary>
        public static string CertificateManagementView_RaParameters_RaLocation {
            get {
                return ResourceManager.GetString("CertificateManagementView_RaParameters_RaLocation", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_RaParameters_Title&apos;.
        /// </summary>
        public static string CertificateManagementView_RaParameters_Title {
            get {
                return ResourceManager.GetString("CertificateManagementView_RaParameters_Title", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_Refresh&apos;.
        /// </summary>
        public static string CertificateManagementView_Refresh {
            get {
                return ResourceManager.GetString("CertificateManagementView_Refresh", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementView_Save&apos;.
        /// </summary>
        public static string CertificateManagementView_Save {
            get {
                return ResourceManager.GetString("CertificateManagementView_Save", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementViewModel_LoadCertificatesAsync_SmartCardNotFound&apos;.
        /// </summary>
        public static string CertificateManagementViewModel_LoadCertificatesAsync_SmartCardNotFound {
            get {
                return ResourceManager.GetString("CertificateManagementViewModel_LoadCertificatesAsync_SmartCardNotFound", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementViewModel_LoginAsync_LoggingIn&apos;.
        /// </summary>
        public static string CertificateManagementViewModel_LoginAsync_LoggingIn {
            get {
                return ResourceManager.GetString("CertificateManagementViewModel_LoginAsync_LoggingIn", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementViewModel_LoginAsync_OperatorLogginIn&apos;.
        /// </summary>
        public static string CertificateManagementViewModel_LoginAsync_OperatorLogginIn {
            get {
                return ResourceManager.GetString("CertificateManagementViewModel_LoginAsync_OperatorLogginIn", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementViewModel_TryLaunchSecureStoreAsync_AppNotFound&apos;.
        /// </summary>
        public static string CertificateManagementViewModel_TryLaunchSecureStoreAsync_AppNotFound {
            get {
                return ResourceManager.GetString("CertificateManagementViewModel_TryLaunchSecureStoreAsync_AppNotFound", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementViewModel_TryLaunchSecureStoreAsync_StartFailed&apos;.
        /// </summary>
        public static string CertificateManagementViewModel_TryLaunchSecureStoreAsync_StartFailed {
            get {
                return ResourceManager.GetString("CertificateManagementViewModel_TryLaunchSecureStoreAsync_StartFailed", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateManagementViewModel_Validate_RaLocationNotFilledIn_Error&apos;.
        /// </summary>
        public static string CertificateManagementViewModel_Validate_RaLocationNotFilledIn_Error {
            get {
                return ResourceManager.GetString("CertificateManagementViewModel_Validate_RaLocationNotFilledIn_Error", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationService_ValidateRequests_InvalidMasterRequestType&apos;.
        /// </summary>
        public static string CertificateRequestValidationService_ValidateRequests_InvalidMasterRequestType {
            get {
                return ResourceManager.GetString("CertificateRequestValidationService_ValidateRequests_InvalidMasterRequestType", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationService_ValidateTwins_NotEnoughRequestsError&apos;.
        /// </summary>
        public static string CertificateRequestValidationService_ValidateTwins_NotEnoughRequestsError {
            get {
                return ResourceManager.GetString("CertificateRequestValidationService_ValidateTwins_NotEnoughRequestsError", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationService_ValidateTwins_SlaveRequestNotTwinsError&apos;.
        /// </summary>
        public static string CertificateRequestValidationService_ValidateTwins_SlaveRequestNotTwinsError {
            get {
                return ResourceManager.GetString("CertificateRequestValidationService_ValidateTwins_SlaveRequestNotTwinsError", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationService_ValidateTwins_TooManyRequestsError&apos;.
        /// </summary>
        public static string CertificateRequestValidationService_ValidateTwins_TooManyRequestsError {
            get {
                return ResourceManager.GetString("CertificateRequestValidationService_ValidateTwins_TooManyRequestsError", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationView_CannotIssueCertificate_NotEnoughTraining&apos;.
        /// </summary>
        public static string CertificateRequestValidationView_CannotIssueCertificate_NotEnoughTraining {
            get {
                return ResourceManager.GetString("CertificateRequestValidationView_CannotIssueCertificate_NotEnoughTraining", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationView_CloseButton&apos;.
        /// </summary>
        public static string CertificateRequestValidationView_CloseButton {
            get {
                return ResourceManager.GetString("CertificateRequestValidationView_CloseButton", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationView_ContinueButton&apos;.
        /// </summary>
        public static string CertificateRequestValidationView_ContinueButton {
            get {
                return ResourceManager.GetString("CertificateRequestValidationView_ContinueButton", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationView_DataAreCorrect&apos;.
        /// </summary>
        public static string CertificateRequestValidationView_DataAreCorrect {
            get {
                return ResourceManager.GetString("CertificateRequestValidationView_DataAreCorrect", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationView_EmailForVerification&apos;.
        /// </summary>
        public static string CertificateRequestValidationView_EmailForVerification {
            get {
                return ResourceManager.GetString("CertificateRequestValidationView_EmailForVerification", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationView_EmailsForVerification&apos;.
        /// </summary>
        public static string CertificateRequestValidationView_EmailsForVerification {
            get {
                return ResourceManager.GetString("CertificateRequestValidationView_EmailsForVerification", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationView_Header&apos;.
        /// </summary>
        public static string CertificateRequestValidationView_Header {
            get {
                return ResourceManager.GetString("CertificateRequestValidationView_Header", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationView_MnadateRequest_DataAreWrong&apos;.
        /// </summary>
        public static string CertificateRequestValidationView_MnadateRequest_DataAreWrong {
            get {
                return ResourceManager.GetString("CertificateRequestValidationView_MnadateRequest_DataAreWrong", resourceCulture) ?? string.Empty;
            }
        }

        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationView_MustVerifyEmailAddressesToContinue&apos;.
        /// </summary>
        public static string CertificateRequestValidationView_MustVerifyEmailAddressesToContinue {
            get {
                return ResourceManager.GetString("CertificateRequestValidationView_MustVerifyEmailAddressesToContinue", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationView_PrivateKeyStorage&apos;.
        /// </summary>
        public static string CertificateRequestValidationView_PrivateKeyStorage {
            get {
                return ResourceManager.GetString("CertificateRequestValidationView_PrivateKeyStorage", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationView_RequestFormatASN1Header&apos;.
        /// </summary>
        public static string CertificateRequestValidationView_RequestFormatASN1Header {
            get {
                return ResourceManager.GetString("CertificateRequestValidationView_RequestFormatASN1Header", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationView_RequestFormatPEMHeader&apos;.
        /// </summary>
        public static string CertificateRequestValidationView_RequestFormatPEMHeader {
            get {
                return ResourceManager.GetString("CertificateRequestValidationView_RequestFormatPEMHeader", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationView_RequestFormatsHeader&apos;.
        /// </summary>
        public static string CertificateRequestValidationView_RequestFormatsHeader {
            get {
                return ResourceManager.GetString("CertificateRequestValidationView_RequestFormatsHeader", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationView_RequestFormatTextHeader&apos;.
        /// </summary>
        public static string CertificateRequestValidationView_RequestFormatTextHeader {
            get {
                return ResourceManager.GetString("CertificateRequestValidationView_RequestFormatTextHeader", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationView_RequestItemsHeader&apos;.
        /// </summary>
        public static string CertificateRequestValidationView_RequestItemsHeader {
            get {
                return ResourceManager.GetString("CertificateRequestValidationView_RequestItemsHeader", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationView_ResendEmailVerification&apos;.
        /// </summary>
        public static string CertificateRequestValidationView_ResendEmailVerification {
            get {
                return ResourceManager.GetString("CertificateRequestValidationView_ResendEmailVerification", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationView_UnverifiedEmailsWarning&apos;.
        /// </summary>
        public static string CertificateRequestValidationView_UnverifiedEmailsWarning {
            get {
                return ResourceManager.GetString("CertificateRequestValidationView_UnverifiedEmailsWarning", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationView_UnverifiedEmailWarning&apos;.
        /// </summary>
        public static string CertificateRequestValidationView_UnverifiedEmailWarning {
            get {
                return ResourceManager.GetString("CertificateRequestValidationView_UnverifiedEmailWarning", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationViewModel_BuildFormatString_MasterRequest&apos;.
        /// </summary>
        public static string CertificateRequestValidationViewModel_BuildFormatString_MasterRequest {
            get {
                return ResourceManager.GetString("CertificateRequestValidationViewModel_BuildFormatString_MasterRequest", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationViewModel_BuildFormatString_SlaveRequest&apos;.
        /// </summary>
        public static string CertificateRequestValidationViewModel_BuildFormatString_SlaveRequest {
            get {
                return ResourceManager.GetString("CertificateRequestValidationViewModel_BuildFormatString_SlaveRequest", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationViewModel_GoNextAsync_KeyStorageDlgTitle&apos;.
        /// </summary>
        public static string CertificateRequestValidationViewModel_GoNextAsync_KeyStorageDlgTitle {
            get {
                return ResourceManager.GetString("CertificateRequestValidationViewModel_GoNextAsync_KeyStorageDlgTitle", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationViewModel_GoNextAsync_NoQscdDeviceSelected&apos;.
        /// </summary>
        public static string CertificateRequestValidationViewModel_GoNextAsync_NoQscdDeviceSelected {
            get {
                return ResourceManager.GetString("CertificateRequestValidationViewModel_GoNextAsync_NoQscdDeviceSelected", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationViewModel_GoNextAsync_WithoutQscdSelected&apos;.
        /// </summary>
        public static string CertificateRequestValidationViewModel_GoNextAsync_WithoutQscdSelected {
            get {
                return ResourceManager.GetString("CertificateRequestValidationViewModel_GoNextAsync_WithoutQscdSelected", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationViewModel_CheckingMultipleEmailsVerifications&apos;.
        /// </summary>
        public static string CertificateRequestValidationViewModel_CheckingMultipleEmailsVerifications {
            get {
                return ResourceManager.GetString("CertificateRequestValidationViewModel_CheckingMultipleEmailsVerifications", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationViewModel_CheckingSingleEmailVerification&apos;.
        /// </summary>
        public static string CertificateRequestValidationViewModel_CheckingSingleEmailVerification {
            get {
                return ResourceManager.GetString("CertificateRequestValidationViewModel_CheckingSingleEmailVerification", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationViewModel_InitAsync_ErrorWhileVerifyingEmails&apos;.
        /// </summary>
        public static string CertificateRequestValidationViewModel_InitAsync_ErrorWhileVerifyingEmails {
            get {
                return ResourceManager.GetString("CertificateRequestValidationViewModel_InitAsync_ErrorWhileVerifyingEmails", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationViewModel_InitAsync_ParsingRequestData&apos;.
        /// </summary>
        public static string CertificateRequestValidationViewModel_InitAsync_ParsingRequestData {
            get {
                return ResourceManager.GetString("CertificateRequestValidationViewModel_InitAsync_ParsingRequestData", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationViewModel_InitAsync_RequestingCaRequestId&apos;.
        /// </summary>
        public static string CertificateRequestValidationViewModel_InitAsync_RequestingCaRequestId {
            get {
                return ResourceManager.GetString("CertificateRequestValidationViewModel_InitAsync_RequestingCaRequestId", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationViewModel_InitAsync_ValidatingRequest&apos;.
        /// </summary>
        public static string CertificateRequestValidationViewModel_InitAsync_ValidatingRequest {
            get {
                return ResourceManager.GetString("CertificateRequestValidationViewModel_InitAsync_ValidatingRequest", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationViewModel_InitQscdSection_NoStorage&apos;.
        /// </summary>
        public static string CertificateRequestValidationViewModel_InitQscdSection_NoStorage {
            get {
                return ResourceManager.GetString("CertificateRequestValidationViewModel_InitQscdSection_NoStorage", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationViewModel_SendMultipleEmailsVerifications&apos;.
        /// </summary>
        public static string CertificateRequestValidationViewModel_SendMultipleEmailsVerifications {
            get {
                return ResourceManager.GetString("CertificateRequestValidationViewModel_SendMultipleEmailsVerifications", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationViewModel_SendSignleEmailVerification&apos;.
        /// </summary>
        public static string CertificateRequestValidationViewModel_SendSignleEmailVerification {
            get {
                return ResourceManager.GetString("CertificateRequestValidationViewModel_SendSignleEmailVerification", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationViewModel_UnexpectedErrorInBackgroundCheckingForEmailVerifications&apos;.
        /// </summary>
        public static string CertificateRequestValidationViewModel_UnexpectedErrorInBackgroundCheckingForEmailVerifications {
            get {
                return ResourceManager.GetString("CertificateRequestValidationViewModel_UnexpectedErrorInBackgroundCheckingForEmailV" +
                        "erifications", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationViewModel_ValidateAllRequests_InternalErrorTitle&apos;.
        /// </summary>
        public static string CertificateRequestValidationViewModel_ValidateAllRequests_InternalErrorTitle {
            get {
                return ResourceManager.GetString("CertificateRequestValidationViewModel_ValidateAllRequests_InternalErrorTitle", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRequestValidationViewModel_WaitDialog_Message&apos;.
        /// </summary>
        public static string CertificateRequestValidationViewModel_WaitDialog_Message {
            get {
                return ResourceManager.GetString("CertificateRequestValidationViewModel_WaitDialog_Message", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationGetCertificateView_Title&apos;.
        /// </summary>
        public static string CertificateRevocationGetCertificateView_Title {
            get {
                return ResourceManager.GetString("CertificateRevocationGetCertificateView_Title", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationInfoView_CertificateIssuerItems&apos;.
        /// </summary>
        public static string CertificateRevocationInfoView_CertificateIssuerItems {
            get {
                return ResourceManager.GetString("CertificateRevocationInfoView_CertificateIssuerItems", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationInfoView_CertificateItems&apos;.
        /// </summary>
        public static string CertificateRevocationInfoView_CertificateItems {
            get {
                return ResourceManager.GetString("CertificateRevocationInfoView_CertificateItems", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationInfoView_RevocationInfoItems&apos;.
        /// </summary>
        public static string CertificateRevocationInfoView_RevocationInfoItems {
            get {
                return ResourceManager.GetString("CertificateRevocationInfoView_RevocationInfoItems", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationInfoView_RevocationPasswordNotSet&apos;.
        /// </summary>
        public static string CertificateRevocationInfoView_RevocationPasswordNotSet {
            get {
                return ResourceManager.GetString("CertificateRevocationInfoView_RevocationPasswordNotSet", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationInfoView_RevokeCertificate&apos;.
        /// </summary>
        public static string CertificateRevocationInfoView_RevokeCertificate {
            get {
                return ResourceManager.GetString("CertificateRevocationInfoView_RevokeCertificate", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationInfoView_Warning&apos;.
        /// </summary>
        public static string CertificateRevocationInfoView_Warning {
            get {
                return ResourceManager.GetString("CertificateRevocationInfoView_Warning", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationInfoViewModel_Init_CertificateValidity&apos;.
        /// </summary>
        public static string CertificateRevocationInfoViewModel_Init_CertificateValidity {
            get {
                return ResourceManager.GetString("CertificateRevocationInfoViewModel_Init_CertificateValidity", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationInfoViewModel_RevokeCertificateAsync_CertificateRevoked&apos;.
        /// </summary>
        public static string CertificateRevocationInfoViewModel_RevokeCertificateAsync_CertificateRevoked {
            get {
                return ResourceManager.GetString("CertificateRevocationInfoViewModel_RevokeCertificateAsync_CertificateRevoked", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationInfoViewModel_RevokeCertificateAsync_CertificateRevoked_part1&apos;.
        /// </summary>
        public static string CertificateRevocationInfoViewModel_RevokeCertificateAsync_CertificateRevoked_part1 {
            get {
                return ResourceManager.GetString("CertificateRevocationInfoViewModel_RevokeCertificateAsync_CertificateRevoked_part1" +
                        "", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationInfoViewModel_RevokeCertificateAsync_CertificateRevoked_part2&apos;.
        /// </summary>
        public static string CertificateRevocationInfoViewModel_RevokeCertificateAsync_CertificateRevoked_part2 {
            get {
                return ResourceManager.GetString("CertificateRevocationInfoViewModel_RevokeCertificateAsync_CertificateRevoked_part2" +
                        "", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationInfoViewModel_RevokeCertificateAsync_RevocationError&apos;.
        /// </summary>
        public static string CertificateRevocationInfoViewModel_RevokeCertificateAsync_RevocationError {
            get {
                return ResourceManager.GetString("CertificateRevocationInfoViewModel_RevokeCertificateAsync_RevocationError", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationInfoViewModel_RevokeCertificateAsync_RevokingCertificate&apos;.
        /// </summary>
        public static string CertificateRevocationInfoViewModel_RevokeCertificateAsync_RevokingCertificate {
            get {
                return ResourceManager.GetString("CertificateRevocationInfoViewModel_RevokeCertificateAsync_RevokingCertificate", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationReason_CertWasReplaced&apos;.
        /// </summary>
        public static string CertificateRevocationReason_CertWasReplaced {
            get {
                return ResourceManager.GetString("CertificateRevocationReason_CertWasReplaced", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationReason_EndOfUsing&apos;.
        /// </summary>
        public static string CertificateRevocationReason_EndOfUsing {
            get {
                return ResourceManager.GetString("CertificateRevocationReason_EndOfUsing", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationReason_KeyCompromised&apos;.
        /// </summary>
        public static string CertificateRevocationReason_KeyCompromised {
            get {
                return ResourceManager.GetString("CertificateRevocationReason_KeyCompromised", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationReason_NotSpecified&apos;.
        /// </summary>
        public static string CertificateRevocationReason_NotSpecified {
            get {
                return ResourceManager.GetString("CertificateRevocationReason_NotSpecified", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationReason_PermissionRevoked&apos;.
        /// </summary>
        public static string CertificateRevocationReason_PermissionRevoked {
            get {
                return ResourceManager.GetString("CertificateRevocationReason_PermissionRevoked", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationReason_UserDataChanged&apos;.
        /// </summary>
        public static string CertificateRevocationReason_UserDataChanged {
            get {
                return ResourceManager.GetString("CertificateRevocationReason_UserDataChanged", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationView_CertificateSerialNumberNotFound&apos;.
        /// </summary>
        public static string CertificateRevocationView_CertificateSerialNumberNotFound {
            get {
                return ResourceManager.GetString("CertificateRevocationView_CertificateSerialNumberNotFound", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationView_CertificateType&apos;.
        /// </summary>
        public static string CertificateRevocationView_CertificateType {
            get {
                return ResourceManager.GetString("CertificateRevocationView_CertificateType", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationView_CertificateType_Commercial&apos;.
        /// </summary>
        public static string CertificateRevocationView_CertificateType_Commercial {
            get {
                return ResourceManager.GetString("CertificateRevocationView_CertificateType_Commercial", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationView_CertificateType_Qualified&apos;.
        /// </summary>
        public static string CertificateRevocationView_CertificateType_Qualified {
            get {
                return ResourceManager.GetString("CertificateRevocationView_CertificateType_Qualified", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationView_GetCertificateBtnText&apos;.
        /// </summary>
        public static string CertificateRevocationView_GetCertificateBtnText {
            get {
                return ResourceManager.GetString("CertificateRevocationView_GetCertificateBtnText", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationView_PasswordForRevocation&apos;.
        /// </summary>
        public static string CertificateRevocationView_PasswordForRevocation {
            get {
                return ResourceManager.GetString("CertificateRevocationView_PasswordForRevocation", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationView_ProtocolLanguage&apos;.
        /// </summary>
        public static string CertificateRevocationView_ProtocolLanguage {
            get {
                return ResourceManager.GetString("CertificateRevocationView_ProtocolLanguage", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationView_RevocationReason&apos;.
        /// </summary>
        public static string CertificateRevocationView_RevocationReason {
            get {
                return ResourceManager.GetString("CertificateRevocationView_RevocationReason", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationView_SerialNumber&apos;.
        /// </summary>
        public static string CertificateRevocationView_SerialNumber {
            get {
                return ResourceManager.GetString("CertificateRevocationView_SerialNumber", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationView_Title&apos;.
        /// </summary>
        public static string CertificateRevocationView_Title {
            get {
                return ResourceManager.GetString("CertificateRevocationView_Title", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationView_WarningText&apos;.
        /// </summary>
        public static string CertificateRevocationView_WarningText {
            get {
                return ResourceManager.GetString("CertificateRevocationView_WarningText", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationViewModel_GetCertificateAsync_CertificateIsNotTimeValid&apos;.
        /// </summary>
        public static string CertificateRevocationViewModel_GetCertificateAsync_CertificateIsNotTimeValid {
            get {
                return ResourceManager.GetString("CertificateRevocationViewModel_GetCertificateAsync_CertificateIsNotTimeValid", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationViewModel_GetCertificateAsync_CertificateNotFound_part1&apos;.
        /// </summary>
        public static string CertificateRevocationViewModel_GetCertificateAsync_CertificateNotFound_part1 {
            get {
                return ResourceManager.GetString("CertificateRevocationViewModel_GetCertificateAsync_CertificateNotFound_part1", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationViewModel_GetCertificateAsync_CertificateNotFound_part2&apos;.
        /// </summary>
        public static string CertificateRevocationViewModel_GetCertificateAsync_CertificateNotFound_part2 {
            get {
                return ResourceManager.GetString("CertificateRevocationViewModel_GetCertificateAsync_CertificateNotFound_part2", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationViewModel_GetCertificateAsync_CertificateNotFound_part3&apos;.
        /// </summary>
        public static string CertificateRevocationViewModel_GetCertificateAsync_CertificateNotFound_part3 {
            get {
                return ResourceManager.GetString("CertificateRevocationViewModel_GetCertificateAsync_CertificateNotFound_part3", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationViewModel_GetCertificateAsync_DownloadingCertificateDetails&apos;.
        /// </summary>
        public static string CertificateRevocationViewModel_GetCertificateAsync_DownloadingCertificateDetails {
            get {
                return ResourceManager.GetString("CertificateRevocationViewModel_GetCertificateAsync_DownloadingCertificateDetails", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationViewModel_GetCertificateAsync_ValueHasInvalidFormat&apos;.
        /// </summary>
        public static string CertificateRevocationViewModel_GetCertificateAsync_ValueHasInvalidFormat {
            get {
                return ResourceManager.GetString("CertificateRevocationViewModel_GetCertificateAsync_ValueHasInvalidFormat", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateRevocationViewModel_GetErrors_SerialNumberCannotBeEmpty&apos;.
        /// </summary>
        public static string CertificateRevocationViewModel_GetErrors_SerialNumberCannotBeEmpty {
            get {
                return ResourceManager.GetString("CertificateRevocationViewModel_GetErrors_SerialNumberCannotBeEmpty", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateType_Commercial&apos;.
        /// </summary>
        public static string CertificateType_Commercial {
            get {
                return ResourceManager.GetString("CertificateType_Commercial", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateType_Commercial_CA&apos;.
        /// </summary>
        public static string CertificateType_Commercial_CA {
            get {
                return ResourceManager.GetString("CertificateType_Commercial_CA", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateType_Qualified&apos;.
        /// </summary>
        public static string CertificateType_Qualified {
            get {
                return ResourceManager.GetString("CertificateType_Qualified", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateType_Qualified_CA&apos;.
        /// </summary>
        public static string CertificateType_Qualified_CA {
            get {
                return ResourceManager.GetString("CertificateType_Qualified_CA", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CertificateType_Twins&apos;.
        /// </summary>
        public static string CertificateType_Twins {
            get {
                return ResourceManager.GetString("CertificateType_Twins", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CinAttribute_FieldIsRequired&apos;.
        /// </summary>
        public static string CinAttribute_FieldIsRequired {
            get {
                return ResourceManager.GetString("CinAttribute_FieldIsRequired", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CinAttribute_InvalidValue&apos;.
        /// </summary>
        public static string CinAttribute_InvalidValue {
            get {
                return ResourceManager.GetString("CinAttribute_InvalidValue", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CinAttribute_Long&apos;.
        /// </summary>
        public static string CinAttribute_Long {
            get {
                return ResourceManager.GetString("CinAttribute_Long", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CinAttribute_NeedToBe8Length&apos;.
        /// </summary>
        public static string CinAttribute_NeedToBe8Length {
            get {
                return ResourceManager.GetString("CinAttribute_NeedToBe8Length", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CinAttribute_OnlyDigits&apos;.
        /// </summary>
        public static string CinAttribute_OnlyDigits {
            get {
                return ResourceManager.GetString("CinAttribute_OnlyDigits", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CityAttribute_FieldIsRequired&apos;.
        /// </summary>
        public static string CityAttribute_FieldIsRequired {
            get {
                return ResourceManager.GetString("CityAttribute_FieldIsRequired", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CityAttribute_Long&apos;.
        /// </summary>
        public static string CityAttribute_Long {
            get {
                return ResourceManager.GetString("CityAttribute_Long", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;ClientCertificateScreen_Title&apos;.
        /// </summary>
        public static string ClientCertificateScreen_Title {
            get {
                return ResourceManager.GetString("ClientCertificateScreen_Title", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CommonName&apos;.
        /// </summary>
        public static string CommonName {
            get {
                return ResourceManager.GetString("CommonName", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CommunicationLanguageAttribute_FieldIsRequired&apos;.
        /// </summary>
        public static string CommunicationLanguageAttribute_FieldIsRequired {
            get {
                return ResourceManager.GetString("CommunicationLanguageAttribute_FieldIsRequired", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CommunicationLanguageAttribute_Long&apos;.
        /// </summary>
        public static string CommunicationLanguageAttribute_Long {
            get {
                return ResourceManager.GetString("CommunicationLanguageAttribute_Long", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CompletionView_AgreementText&apos;.
        /// </summary>
        public static string CompletionView_AgreementText {
            get {
                return ResourceManager.GetString("CompletionView_AgreementText", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CompletionView_CloseRequest&apos;.
        /// </summary>
        public static string CompletionView_CloseRequest {
            get {
                return ResourceManager.GetString("CompletionView_CloseRequest", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CompletionView_CopyCount&apos;.
        /// </summary>
        public static string CompletionView_CopyCount {
            get {
                return ResourceManager.GetString("CompletionView_CopyCount", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CompletionView_DocumentLanguage&apos;.
        /// </summary>
        public static string CompletionView_DocumentLanguage {
            get {
                return ResourceManager.GetString("CompletionView_DocumentLanguage", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CompletionView_Header&apos;.
        /// </summary>
        public static string CompletionView_Header {
            get {
                return ResourceManager.GetString("CompletionView_Header", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CompletionView_Invoice&apos;.
        /// </summary>
        public static string CompletionView_Invoice {
            get {
                return ResourceManager.GetString("CompletionView_Invoice", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CompletionView_Print&apos;.
        /// </summary>
        public static string CompletionView_Print {
            get {
                return ResourceManager.GetString("CompletionView_Print", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CompletionView_Save&apos;.
        /// </summary>
        public static string CompletionView_Save {
            get {
                return ResourceManager.GetString("CompletionView_Save", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CompletionView_Sign&apos;.
        /// </summary>
        public static string CompletionView_Sign {
            get {
                return ResourceManager.GetString("CompletionView_Sign", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CompletionView_WarningText_Part1&apos;.
        /// </summary>
        public static string CompletionView_WarningText_Part1 {
            get {
                return ResourceManager.GetString("CompletionView_WarningText_Part1", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CompletionView_WarningText_Part2&apos;.
        /// </summary>
        public static string CompletionView_WarningText_Part2 {
            get {
                return ResourceManager.GetString("CompletionView_WarningText_Part2", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CompletionViewModel_AgreementNotFound_Error&apos;.
        /// </summary>
        public static string CompletionViewModel_AgreementNotFound_Error {
            get {
                return ResourceManager.GetString("CompletionViewModel_AgreementNotFound_Error", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CompletionViewModel_CloseRequest_Failed&apos;.
        /// </summary>
        public static string CompletionViewModel_CloseRequest_Failed {
            get {
                return ResourceManager.GetString("CompletionViewModel_CloseRequest_Failed", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CompletionViewModel_CloseRequestAsync_DialogMessage&apos;.
        /// </summary>
        public static string CompletionViewModel_CloseRequestAsync_DialogMessage {
            get {
                return ResourceManager.GetString("CompletionViewModel_CloseRequestAsync_DialogMessage", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CompletionViewModel_CloseRequestAsync_DialogTitle&apos;.
        /// </summary>
        public static string CompletionViewModel_CloseRequestAsync_DialogTitle {
            get {
                return ResourceManager.GetString("CompletionViewModel_CloseRequestAsync_DialogTitle", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CompletionViewModel_DetectClientCertificateAsync_CardIsEmpty&apos;.
        /// </summary>
        public static string CompletionViewModel_DetectClientCertificateAsync_CardIsEmpty {
            get {
                return ResourceManager.GetString("CompletionViewModel_DetectClientCertificateAsync_CardIsEmpty", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CompletionViewModel_DetectClientCertificateAsync_CardNotFound&apos;.
        /// </summary>
        public static string CompletionViewModel_DetectClientCertificateAsync_CardNotFound {
            get {
                return ResourceManager.GetString("CompletionViewModel_DetectClientCertificateAsync_CardNotFound", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CompletionViewModel_DetectClientCertificateAsync_CertCannotHaveSoftwareKey&apos;.
        /// </summary>
        public static string CompletionViewModel_DetectClientCertificateAsync_CertCannotHaveSoftwareKey {
            get {
                return ResourceManager.GetString("CompletionViewModel_DetectClientCertificateAsync_CertCannotHaveSoftwareKey", resourceCulture) ?? string.Empty;
            }
        }
        
        /// <summary>
        ///   Gets the string value for key &apos;CompletionViewModel_DetectClientCertificateAsync_CertNotFound&apos;.
        /// </summary>
        public static string CompletionViewModel_DetectClientCertificateAsync_CertNotFound {
            get {
                return ResourceManager.GetString("CompletionViewModel_DetectClientCertificateAsync_CertNotFound", resourceCulture) ?? string.Empty;
            }
        }
    }
}
