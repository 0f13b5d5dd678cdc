namespace ZALBERIO.Resx {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Strings {

        public static string SelectPayParentView_ElDocIconToolTip {
            get {
                return ResourceManager.GetString("SelectPayParentView_ElDocIconToolTip", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectPayParentView_ElEmplConfirmationToolTip {
            get {
                return ResourceManager.GetString("SelectPayParentView_ElEmplConfirmationToolTip", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectPayParentView_MethodicalInstructions_Documents {
            get {
                return ResourceManager.GetString("SelectPayParentView_MethodicalInstructions_Documents", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectPayParentView_MethodicalInstructions_MethodicalInstructions {
            get {
                return ResourceManager.GetString("SelectPayParentView_MethodicalInstructions_MethodicalInstructions", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectPayParentView_PayParentId {
            get {
                return ResourceManager.GetString("SelectPayParentView_PayParentId", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectPayParentView_PayParentName {
            get {
                return ResourceManager.GetString("SelectPayParentView_PayParentName", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectPayParentView_PayParentPriceWithoutWat {
            get {
                return ResourceManager.GetString("SelectPayParentView_PayParentPriceWithoutWat", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectPayParentView_PayParentPriceWithVat {
            get {
                return ResourceManager.GetString("SelectPayParentView_PayParentPriceWithVat", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectPayParentView_PayParentVat {
            get {
                return ResourceManager.GetString("SelectPayParentView_PayParentVat", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectPayParentView_RequestAlreadySent {
            get {
                return ResourceManager.GetString("SelectPayParentView_RequestAlreadySent", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectPayParentView_SearchPayParent {
            get {
                return ResourceManager.GetString("SelectPayParentView_SearchPayParent", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectPayParentView_ShowMethodicalInstructionId {
            get {
                return ResourceManager.GetString("SelectPayParentView_ShowMethodicalInstructionId", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectPayParentViewModel_GetPayParentsAsync_ErrorWhileDownloadingPayParents {
            get {
                return ResourceManager.GetString("SelectPayParentViewModel_GetPayParentsAsync_ErrorWhileDownloadingPayParents", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectPayParentViewModel_GoNextAsync_DownloadingListOfMandatoryAttachments {
            get {
                return ResourceManager.GetString("SelectPayParentViewModel_GoNextAsync_DownloadingListOfMandatoryAttachments", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectPayParentViewModel_GoNextAsync_NoPayParentSelected {
            get {
                return ResourceManager.GetString("SelectPayParentViewModel_GoNextAsync_NoPayParentSelected", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectPayParentViewModel_GoNextAsync_SettingPayParentError {
            get {
                return ResourceManager.GetString("SelectPayParentViewModel_GoNextAsync_SettingPayParentError", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectPayParentViewModel_SelectIssueMethodAsync_IssueForm {
            get {
                return ResourceManager.GetString("SelectPayParentViewModel_SelectIssueMethodAsync_IssueForm", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectPayParentViewModel_SelectIssueMethodAsync_IssueForm_Button_Electronic {
            get {
                return ResourceManager.GetString("SelectPayParentViewModel_SelectIssueMethodAsync_IssueForm_Button_Electronic", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectPayParentViewModel_SelectIssueMethodAsync_IssueForm_Button_Paper {
            get {
                return ResourceManager.GetString("SelectPayParentViewModel_SelectIssueMethodAsync_IssueForm_Button_Paper", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectPayParentViewModel_SelectIssueMethodAsync_IssueFormDescription {
            get {
                return ResourceManager.GetString("SelectPayParentViewModel_SelectIssueMethodAsync_IssueFormDescription", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestCard_Profile_DALNEVIO_ELB {
            get {
                return ResourceManager.GetString("SelectRequestCard_Profile_DALNEVIO_ELB", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestCard_Profile_DALNEVIO_FLEXIMS {
            get {
                return ResourceManager.GetString("SelectRequestCard_Profile_DALNEVIO_FLEXIMS", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestCard_Profile_DALNEVIO_REMOTESIGN {
            get {
                return ResourceManager.GetString("SelectRequestCard_Profile_DALNEVIO_REMOTESIGN", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestCard_Profile_EMPLOYEE {
            get {
                return ResourceManager.GetString("SelectRequestCard_Profile_EMPLOYEE", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestCard_Profile_EMPLOYEE_PROJECT {
            get {
                return ResourceManager.GetString("SelectRequestCard_Profile_EMPLOYEE_PROJECT", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestCard_Profile_GOVERNMENT_AUTHORITY_ORG {
            get {
                return ResourceManager.GetString("SelectRequestCard_Profile_GOVERNMENT_AUTHORITY_ORG", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestCard_Profile_LEGAL_ENTITY {
            get {
                return ResourceManager.GetString("SelectRequestCard_Profile_LEGAL_ENTITY", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestCard_Profile_NATURAL_PERSON {
            get {
                return ResourceManager.GetString("SelectRequestCard_Profile_NATURAL_PERSON", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestCard_Profile_NATURAL_PERSON_TITLE {
            get {
                return ResourceManager.GetString("SelectRequestCard_Profile_NATURAL_PERSON_TITLE", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestCard_Profile_PSEUDONYM {
            get {
                return ResourceManager.GetString("SelectRequestCard_Profile_PSEUDONYM", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestCard_Profile_RA_OPERATOR {
            get {
                return ResourceManager.GetString("SelectRequestCard_Profile_RA_OPERATOR", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestCard_Profile_REMOTESIGN_DESKTOP {
            get {
                return ResourceManager.GetString("SelectRequestCard_Profile_REMOTESIGN_DESKTOP", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestCard_Profile_REMOTESIGN_MOBILE {
            get {
                return ResourceManager.GetString("SelectRequestCard_Profile_REMOTESIGN_MOBILE", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestCard_Profile_ELVORIA_REMOTESIGN {
            get {
                return ResourceManager.GetString("SelectRequestCard_Profile_ELVORIA_REMOTESIGN", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestCard_Profile_SELF_EMPLOYED {
            get {
                return ResourceManager.GetString("SelectRequestCard_Profile_SELF_EMPLOYED", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestCard_Profile_SERVER {
            get {
                return ResourceManager.GetString("SelectRequestCard_Profile_SERVER", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestFromCardDialogContent_Item_KeyDetails {
            get {
                return ResourceManager.GetString("SelectRequestFromCardDialogContent_Item_KeyDetails", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestFromCardDialogContent_Item_Profile {
            get {
                return ResourceManager.GetString("SelectRequestFromCardDialogContent_Item_Profile", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestFromCardDialogContent_Item_RequestType {
            get {
                return ResourceManager.GetString("SelectRequestFromCardDialogContent_Item_RequestType", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestFromCardDialogContent_Item_SubjectCN {
            get {
                return ResourceManager.GetString("SelectRequestFromCardDialogContent_Item_SubjectCN", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestFromCardDialogContent_SmartCard {
            get {
                return ResourceManager.GetString("SelectRequestFromCardDialogContent_SmartCard", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestFromCardDialogContent_Title {
            get {
                return ResourceManager.GetString("SelectRequestFromCardDialogContent_Title", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestTypeView_CCSectionTitle {
            get {
                return ResourceManager.GetString("SelectRequestTypeView_CCSectionTitle", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestTypeView_CertTypeTitle {
            get {
                return ResourceManager.GetString("SelectRequestTypeView_CertTypeTitle", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestTypeView_ChooseCertType {
            get {
                return ResourceManager.GetString("SelectRequestTypeView_ChooseCertType", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestTypeView_QCSectionTitle {
            get {
                return ResourceManager.GetString("SelectRequestTypeView_QCSectionTitle", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestTypeView_RequestType {
            get {
                return ResourceManager.GetString("SelectRequestTypeView_RequestType", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestTypeView_RequestTypeWasNotChosen {
            get {
                return ResourceManager.GetString("SelectRequestTypeView_RequestTypeWasNotChosen", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestTypeView_TypeNotSpecifiedInfo {
            get {
                return ResourceManager.GetString("SelectRequestTypeView_TypeNotSpecifiedInfo", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestTypeViewModel_GoNextAsync_Failed {
            get {
                return ResourceManager.GetString("SelectRequestTypeViewModel_GoNextAsync_Failed", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestTypeViewModel_InitAsync_CouldNotBeFound {
            get {
                return ResourceManager.GetString("SelectRequestTypeViewModel_InitAsync_CouldNotBeFound", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestTypeViewModel_InitAsync_RequestWithInternalId {
            get {
                return ResourceManager.GetString("SelectRequestTypeViewModel_InitAsync_RequestWithInternalId", resourceCulture)??string.Empty;
            }
        }
        
        public static string SelectRequestTypeViewModel_SelectRequestTypeAsync_Failed {
            get {
                return ResourceManager.GetString("SelectRequestTypeViewModel_SelectRequestTypeAsync_Failed", resourceCulture)??string.Empty;
            }
        }
        
        public static string SerialNumber_FieldIsRequired {
            get {
                return ResourceManager.GetString("SerialNumber_FieldIsRequired", resourceCulture)??string.Empty;
            }
        }
        
        public static string SerialNumber_InvalidFormat {
            get {
                return ResourceManager.GetString("SerialNumber_InvalidFormat", resourceCulture)??string.Empty;
            }
        }
        
        public static string ServerConnectionTestView_Available {
            get {
                return ResourceManager.GetString("ServerConnectionTestView_Available", resourceCulture)??string.Empty;
            }
        }
        
        public static string ServerConnectionTestView_ConnectionStatus {
            get {
                return ResourceManager.GetString("ServerConnectionTestView_ConnectionStatus", resourceCulture)??string.Empty;
            }
        }
        
        public static string ServerConnectionTestView_MainHeader {
            get {
                return ResourceManager.GetString("ServerConnectionTestView_MainHeader", resourceCulture)??string.Empty;
            }
        }
        
        public static string ServerConnectionTestView_Pending {
            get {
                return ResourceManager.GetString("ServerConnectionTestView_Pending", resourceCulture)??string.Empty;
            }
        }
        
        public static string ServerConnectionTestView_Refresh {
            get {
                return ResourceManager.GetString("ServerConnectionTestView_Refresh", resourceCulture)??string.Empty;
            }
        }
        
        public static string ServerConnectionTestView_ServerName {
            get {
                return ResourceManager.GetString("ServerConnectionTestView_ServerName", resourceCulture)??string.Empty;
            }
        }
        
        public static string ServerConnectionTestView_Unavailable {
            get {
                return ResourceManager.GetString("ServerConnectionTestView_Unavailable", resourceCulture)??string.Empty;
            }
        }
        
        public static string ServerConnectionTestViewModel_ServerName_BICA {
            get {
                return ResourceManager.GetString("ServerConnectionTestViewModel_ServerName_BICA", resourceCulture)??string.Empty;
            }
        }
        
        public static string ServerConnectionTestViewModel_ServerName_MPSV {
            get {
                return ResourceManager.GetString("ServerConnectionTestViewModel_ServerName_MPSV", resourceCulture)??string.Empty;
            }
        }
        
        public static string ServerConnectionTestViewModel_ServerName_QICA {
            get {
                return ResourceManager.GetString("ServerConnectionTestViewModel_ServerName_QICA", resourceCulture)??string.Empty;
            }
        }
        
        public static string ServerConnectionTestViewModel_ServerName_SICA {
            get {
                return ResourceManager.GetString("ServerConnectionTestViewModel_ServerName_SICA", resourceCulture)??string.Empty;
            }
        }
        
        public static string ServerConnectionTestViewModel_ServerName_Storage {
            get {
                return ResourceManager.GetString("ServerConnectionTestViewModel_ServerName_Storage", resourceCulture)??string.Empty;
            }
        }
        
        public static string SettingsPrintView_DeafultProtocolLanguage {
            get {
                return ResourceManager.GetString("SettingsPrintView_DeafultProtocolLanguage", resourceCulture)??string.Empty;
            }
        }
        
        public static string SettingsPrintView_DefaultCopyCount {
            get {
                return ResourceManager.GetString("SettingsPrintView_DefaultCopyCount", resourceCulture)??string.Empty;
            }
        }
        
        public static string SettingsPrintView_DefaultPrinter {
            get {
                return ResourceManager.GetString("SettingsPrintView_DefaultPrinter", resourceCulture)??string.Empty;
            }
        }
        
        public static string SettingsPrintView_DirectPrint {
            get {
                return ResourceManager.GetString("SettingsPrintView_DirectPrint", resourceCulture)??string.Empty;
            }
        }
        
        public static string SettingsPrintView_MainHeader {
            get {
                return ResourceManager.GetString("SettingsPrintView_MainHeader", resourceCulture)??string.Empty;
            }
        }
        
        public static string SettingsPrintView_SaveChanges {
            get {
                return ResourceManager.GetString("SettingsPrintView_SaveChanges", resourceCulture)??string.Empty;
            }
        }
        
        public static string SettingsPrintViewModel_SaveChangesAsync_ErrorMessage {
            get {
                return ResourceManager.GetString("SettingsPrintViewModel_SaveChangesAsync_ErrorMessage", resourceCulture)??string.Empty;
            }
        }
        
        public static string SettingsScreen_Item_Certificates {
            get {
                return ResourceManager.GetString("SettingsScreen_Item_Certificates", resourceCulture)??string.Empty;
            }
        }
        
        public static string SettingsScreen_Item_Logout {
            get {
                return ResourceManager.GetString("SettingsScreen_Item_Logout", resourceCulture)??string.Empty;
            }
        }
        
        public static string SettingsScreen_Item_Print {
            get {
                return ResourceManager.GetString("SettingsScreen_Item_Print", resourceCulture)??string.Empty;
            }
        }
        
        public static string SettingsScreen_Item_ServerConnectionTest {
            get {
                return ResourceManager.GetString("SettingsScreen_Item_ServerConnectionTest", resourceCulture)??string.Empty;
            }
        }
        
        public static string SettingsScreen_Item_Statistics {
            get {
                return ResourceManager.GetString("SettingsScreen_Item_Statistics", resourceCulture)??string.Empty;
            }
        }
        
        public static string SettingsScreen_Item_UsedCertificates {
            get {
                return ResourceManager.GetString("SettingsScreen_Item_UsedCertificates", resourceCulture)??string.Empty;
            }
        }
        
        public static string SettingsScreen_Section_MaintenanceAndTuning {
            get {
                return ResourceManager.GetString("SettingsScreen_Section_MaintenanceAndTuning", resourceCulture)??string.Empty;
            }
        }
        
        public static string SettingsScreen_Section_Operator {
            get {
                return ResourceManager.GetString("SettingsScreen_Section_Operator", resourceCulture)??string.Empty;
            }
        }
        
        public static string SettingsScreen_Section_OtherSettings {
            get {
                return ResourceManager.GetString("SettingsScreen_Section_OtherSettings", resourceCulture)??string.Empty;
            }
        }
        
        public static string SettingsScreen_Title {
            get {
                return ResourceManager.GetString("SettingsScreen_Title", resourceCulture)??string.Empty;
            }
        }
        
        public static string SettingsScreenMenu_CertificateManagement {
            get {
                return ResourceManager.GetString("SettingsScreenMenu_CertificateManagement", resourceCulture)??string.Empty;
            }
        }
        
        public static string SettingsScreenMenu_Print {
            get {
                return ResourceManager.GetString("SettingsScreenMenu_Print", resourceCulture)??string.Empty;
            }
        }
        
        public static string SettingsScreenViewModel_GoBackAsync_CannotLeaveSettingsError {
            get {
                return ResourceManager.GetString("SettingsScreenViewModel_GoBackAsync_CannotLeaveSettingsError", resourceCulture)??string.Empty;
            }
        }
        
        public static string ShowLoginRequiredDialogAsync_OperatorLoginRequired_Message {
            get {
                return ResourceManager.GetString("ShowLoginRequiredDialogAsync_OperatorLoginRequired_Message", resourceCulture)??string.Empty;
            }
        }
        
        public static string ShowLoginRequiredDialogAsync_OperatorLoginRequired_Title {
            get {
                return ResourceManager.GetString("ShowLoginRequiredDialogAsync_OperatorLoginRequired_Title", resourceCulture)??string.Empty;
            }
        }
        
        public static string ShowRequestNotFoundDialogAsync_RequestNotFoundInAppDb {
            get {
                return ResourceManager.GetString("ShowRequestNotFoundDialogAsync_RequestNotFoundInAppDb", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestView_AddAttachment {
            get {
                return ResourceManager.GetString("SignSendRequestView_AddAttachment", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestView_AttachmentInfo_Part1 {
            get {
                return ResourceManager.GetString("SignSendRequestView_AttachmentInfo_Part1", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestView_AttachmentInfo_Part2 {
            get {
                return ResourceManager.GetString("SignSendRequestView_AttachmentInfo_Part2", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestView_AttachmentsSectionTitle {
            get {
                return ResourceManager.GetString("SignSendRequestView_AttachmentsSectionTitle", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestView_AttachmentsTooltip {
            get {
                return ResourceManager.GetString("SignSendRequestView_AttachmentsTooltip", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestView_BtnAction {
            get {
                return ResourceManager.GetString("SignSendRequestView_BtnAction", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestView_BtnDelete {
            get {
                return ResourceManager.GetString("SignSendRequestView_BtnDelete", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestView_BtnDeleteTooltip {
            get {
                return ResourceManager.GetString("SignSendRequestView_BtnDeleteTooltip", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestView_BtnPreviewTooltip {
            get {
                return ResourceManager.GetString("SignSendRequestView_BtnPreviewTooltip", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestView_BtnScan {
            get {
                return ResourceManager.GetString("SignSendRequestView_BtnScan", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestView_BtnScanTooltip {
            get {
                return ResourceManager.GetString("SignSendRequestView_BtnScanTooltip", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestView_BtnSignAndSend {
            get {
                return ResourceManager.GetString("SignSendRequestView_BtnSignAndSend", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestView_BtnUpload {
            get {
                return ResourceManager.GetString("SignSendRequestView_BtnUpload", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestView_BtnUploadTooltip {
            get {
                return ResourceManager.GetString("SignSendRequestView_BtnUploadTooltip", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestView_ProtocolInfo {
            get {
                return ResourceManager.GetString("SignSendRequestView_ProtocolInfo", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestView_ProtocolInfoBtnTooltip {
            get {
                return ResourceManager.GetString("SignSendRequestView_ProtocolInfoBtnTooltip", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestView_ProtocolLanguage {
            get {
                return ResourceManager.GetString("SignSendRequestView_ProtocolLanguage", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestView_ProtocolSectionTitle {
            get {
                return ResourceManager.GetString("SignSendRequestView_ProtocolSectionTitle", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestView_RequestAlreadySent {
            get {
                return ResourceManager.GetString("SignSendRequestView_RequestAlreadySent", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestView_ViewTitle {
            get {
                return ResourceManager.GetString("SignSendRequestView_ViewTitle", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_AddOptionalAttachment_Failed {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_AddOptionalAttachment_Failed", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_AddOptionalAttachmentAsync_MaxOptionalAttachmentCountReached {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_AddOptionalAttachmentAsync_MaxOptionalAttachmentCountReached", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_CantSendRequestWithoutRequiredAttachments {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_CantSendRequestWithoutRequiredAttachments", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_DeleteAttachmentAsync_CantDeleteRequiredAttachment {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_DeleteAttachmentAsync_CantDeleteRequiredAttachment", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_DeleteAttachmentAsync_ConfirmDeleteMessage {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_DeleteAttachmentAsync_ConfirmDeleteMessage", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_DeleteAttachmentAsync_DialogTitle {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_DeleteAttachmentAsync_DialogTitle", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_DeleteAttachmentAsync_Err {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_DeleteAttachmentAsync_Err", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_ErrDetail {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_ErrDetail", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_GetAttachmentFromFileAsync_AttachmentToBig {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_GetAttachmentFromFileAsync_AttachmentToBig", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_GetAttachmentFromFileAsync_DialogTitle {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_GetAttachmentFromFileAsync_DialogTitle", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_GetAttachmentFromFileAsync_Err {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_GetAttachmentFromFileAsync_Err", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_GetAttachmentFromFileAsync_ImageFilter {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_GetAttachmentFromFileAsync_ImageFilter", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_GetAttachmentFromFileAsync_PdfFilter {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_GetAttachmentFromFileAsync_PdfFilter", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_GetAttachmentUsingScanAsync_Err {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_GetAttachmentUsingScanAsync_Err", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_GetAttachmentUsingScanAsync_ScanNotSupported {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_GetAttachmentUsingScanAsync_ScanNotSupported", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_HasAttachmentSuitableSize_ValueNotFound {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_HasAttachmentSuitableSize_ValueNotFound", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_CheckAllAttachmentsAreSeenOrShowAsync_AttachmentNotConfirmed {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_CheckAllAttachmentsAreSeenOrShowAsync_AttachmentNotConfirmed", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_CheckAllAttachmentsAreSeenOrShowAsync_ProtocolNotConfirmed {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_CheckAllAttachmentsAreSeenOrShowAsync_ProtocolNotConfirmed", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_InitAsync_DownloadingProtocol {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_InitAsync_DownloadingProtocol", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_InitAsync_LoadingAttachments {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_InitAsync_LoadingAttachments", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_OptionalAttachmentCountCheck_ValueNotFound {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_OptionalAttachmentCountCheck_ValueNotFound", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_PreviewAttachmentOrProtocolAsync_CantDisplayWithoutData {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_PreviewAttachmentOrProtocolAsync_CantDisplayWithoutData", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_PreviewAttachmentOrProtocolAsync_Failed {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_PreviewAttachmentOrProtocolAsync_Failed", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_PreviewAttachmentOrProtocolAsync_ShowingPreview {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_PreviewAttachmentOrProtocolAsync_ShowingPreview", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_ResetProtocolAfterLangChangeAsync_Failed {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_ResetProtocolAfterLangChangeAsync_Failed", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_SendingRequest {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_SendingRequest", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_SignAndSendAsync_Err {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_SignAndSendAsync_Err", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_SignAndSendAsync_Failed {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_SignAndSendAsync_Failed", resourceCulture)??string.Empty;
            }
        }
        
        public static string SignSendRequestViewModel_SignAndSendAsync_CheckingAttachments {
            get {
                return ResourceManager.GetString("SignSendRequestViewModel_SignAndSendAsync_CheckingAttachments", resourceCulture)??string.Empty;
            }
        }
    }
}
