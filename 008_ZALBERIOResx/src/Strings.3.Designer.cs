namespace ZALBERIO.Resx {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Strings {
        
        public static string CompletionViewModel_DetectClientCertificateAsync_IssuedCertificateIsNotAvailable {
            get {
                return ResourceManager.GetString("CompletionViewModel_DetectClientCertificateAsync_IssuedCertificateIsNotAvailable", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string CompletionViewModel_DetectClientCertificateAsync_NoSmartCardFound {
            get {
                return ResourceManager.GetString("CompletionViewModel_DetectClientCertificateAsync_NoSmartCardFound", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string CompletionViewModel_DetectClientCertificateAsync_SearchingForClientCert {
            get {
                return ResourceManager.GetString("CompletionViewModel_DetectClientCertificateAsync_SearchingForClientCert", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string CompletionViewModel_DocumentsAreBeingDownloaded {
            get {
                return ResourceManager.GetString("CompletionViewModel_DocumentsAreBeingDownloaded", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string CompletionViewModel_InvoiceNotFound_Error {
            get {
                return ResourceManager.GetString("CompletionViewModel_InvoiceNotFound_Error", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string CompletionViewModel_PreviewTitle {
            get {
                return ResourceManager.GetString("CompletionViewModel_PreviewTitle", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string CompletionViewModel_PrintAgreementAsync_Error {
            get {
                return ResourceManager.GetString("CompletionViewModel_PrintAgreementAsync_Error", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string CompletionViewModel_PrintAgreementAsync_Printing {
            get {
                return ResourceManager.GetString("CompletionViewModel_PrintAgreementAsync_Printing", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string CompletionViewModel_ResetAgreementAfterDoumentLanguageChangeAsync_Failed {
            get {
                return ResourceManager.GetString("CompletionViewModel_ResetAgreementAfterDoumentLanguageChangeAsync_Failed", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string CompletionViewModel_SaveInvoiceAsync_DialogTitle {
            get {
                return ResourceManager.GetString("CompletionViewModel_SaveInvoiceAsync_DialogTitle", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string CompletionViewModel_SaveInvoiceAsync_PdfFilter {
            get {
                return ResourceManager.GetString("CompletionViewModel_SaveInvoiceAsync_PdfFilter", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string CompletionViewModel_SigAndAgreementAsync_SendingAgreementOnStorage {
            get {
                return ResourceManager.GetString("CompletionViewModel_SigAndAgreementAsync_SendingAgreementOnStorage", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string CompletionViewModel_SigAndSendAgreementAsync_SendFailed {
            get {
                return ResourceManager.GetString("CompletionViewModel_SigAndSendAgreementAsync_SendFailed", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string CompletionViewModel_SigAndSendAgreementAsync_SignFailed {
            get {
                return ResourceManager.GetString("CompletionViewModel_SigAndSendAgreementAsync_SignFailed", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string CompletionViewModel_SigAndSendAgreementAsync_SigningAgreement {
            get {
                return ResourceManager.GetString("CompletionViewModel_SigAndSendAgreementAsync_SigningAgreement", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string CompletionViewModel_SignAndSendAgreementAsync_CanSignOnlyAfterConfirmedPreview {
            get {
                return ResourceManager.GetString("CompletionViewModel_SignAndSendAgreementAsync_CanSignOnlyAfterConfirmedPreview", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string CompletionViewModel_SignAndSendAgreementAsync_ShowPreviewFailed {
            get {
                return ResourceManager.GetString("CompletionViewModel_SignAndSendAgreementAsync_ShowPreviewFailed", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string CompletionViewModel_SuccessDialog {
            get {
                return ResourceManager.GetString("CompletionViewModel_SuccessDialog", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string CompletionViewModel_SuccessDialog_Part2 {
            get {
                return ResourceManager.GetString("CompletionViewModel_SuccessDialog_Part2", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string CopyRequest_Error {
            get {
                return ResourceManager.GetString("CopyRequest_Error", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_AD {
            get {
                return ResourceManager.GetString("Country_AD", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_AE {
            get {
                return ResourceManager.GetString("Country_AE", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_AF {
            get {
                return ResourceManager.GetString("Country_AF", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_AG {
            get {
                return ResourceManager.GetString("Country_AG", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_AI {
            get {
                return ResourceManager.GetString("Country_AI", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_AL {
            get {
                return ResourceManager.GetString("Country_AL", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_AM {
            get {
                return ResourceManager.GetString("Country_AM", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_AO {
            get {
                return ResourceManager.GetString("Country_AO", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_AQ {
            get {
                return ResourceManager.GetString("Country_AQ", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_AR {
            get {
                return ResourceManager.GetString("Country_AR", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_AS {
            get {
                return ResourceManager.GetString("Country_AS", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_AT {
            get {
                return ResourceManager.GetString("Country_AT", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_AU {
            get {
                return ResourceManager.GetString("Country_AU", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_AW {
            get {
                return ResourceManager.GetString("Country_AW", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_AX {
            get {
                return ResourceManager.GetString("Country_AX", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_AZ {
            get {
                return ResourceManager.GetString("Country_AZ", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BA {
            get {
                return ResourceManager.GetString("Country_BA", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BB {
            get {
                return ResourceManager.GetString("Country_BB", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BD {
            get {
                return ResourceManager.GetString("Country_BD", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BE {
            get {
                return ResourceManager.GetString("Country_BE", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BF {
            get {
                return ResourceManager.GetString("Country_BF", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BG {
            get {
                return ResourceManager.GetString("Country_BG", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BH {
            get {
                return ResourceManager.GetString("Country_BH", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BI {
            get {
                return ResourceManager.GetString("Country_BI", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BJ {
            get {
                return ResourceManager.GetString("Country_BJ", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BL {
            get {
                return ResourceManager.GetString("Country_BL", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BM {
            get {
                return ResourceManager.GetString("Country_BM", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BN {
            get {
                return ResourceManager.GetString("Country_BN", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BO {
            get {
                return ResourceManager.GetString("Country_BO", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BQ {
            get {
                return ResourceManager.GetString("Country_BQ", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BR {
            get {
                return ResourceManager.GetString("Country_BR", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BS {
            get {
                return ResourceManager.GetString("Country_BS", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BT {
            get {
                return ResourceManager.GetString("Country_BT", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BV {
            get {
                return ResourceManager.GetString("Country_BV", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BW {
            get {
                return ResourceManager.GetString("Country_BW", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BY {
            get {
                return ResourceManager.GetString("Country_BY", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_BZ {
            get {
                return ResourceManager.GetString("Country_BZ", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_CA {
            get {
                return ResourceManager.GetString("Country_CA", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_CC {
            get {
                return ResourceManager.GetString("Country_CC", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_CD {
            get {
                return ResourceManager.GetString("Country_CD", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_CF {
            get {
                return ResourceManager.GetString("Country_CF", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_CG {
            get {
                return ResourceManager.GetString("Country_CG", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_CI {
            get {
                return ResourceManager.GetString("Country_CI", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_CK {
            get {
                return ResourceManager.GetString("Country_CK", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_CL {
            get {
                return ResourceManager.GetString("Country_CL", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_CM {
            get {
                return ResourceManager.GetString("Country_CM", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_CN {
            get {
                return ResourceManager.GetString("Country_CN", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_CO {
            get {
                return ResourceManager.GetString("Country_CO", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_CR {
            get {
                return ResourceManager.GetString("Country_CR", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_CU {
            get {
                return ResourceManager.GetString("Country_CU", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_CV {
            get {
                return ResourceManager.GetString("Country_CV", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_CW {
            get {
                return ResourceManager.GetString("Country_CW", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_CX {
            get {
                return ResourceManager.GetString("Country_CX", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_CY {
            get {
                return ResourceManager.GetString("Country_CY", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_CZ {
            get {
                return ResourceManager.GetString("Country_CZ", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_DE {
            get {
                return ResourceManager.GetString("Country_DE", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_DJ {
            get {
                return ResourceManager.GetString("Country_DJ", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_DK {
            get {
                return ResourceManager.GetString("Country_DK", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_DM {
            get {
                return ResourceManager.GetString("Country_DM", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_DO {
            get {
                return ResourceManager.GetString("Country_DO", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_DZ {
            get {
                return ResourceManager.GetString("Country_DZ", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_EC {
            get {
                return ResourceManager.GetString("Country_EC", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_EE {
            get {
                return ResourceManager.GetString("Country_EE", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_EG {
            get {
                return ResourceManager.GetString("Country_EG", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_EH {
            get {
                return ResourceManager.GetString("Country_EH", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_ER {
            get {
                return ResourceManager.GetString("Country_ER", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_ES {
            get {
                return ResourceManager.GetString("Country_ES", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_ET {
            get {
                return ResourceManager.GetString("Country_ET", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_FI {
            get {
                return ResourceManager.GetString("Country_FI", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_FJ {
            get {
                return ResourceManager.GetString("Country_FJ", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_FK {
            get {
                return ResourceManager.GetString("Country_FK", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_FM {
            get {
                return ResourceManager.GetString("Country_FM", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_FO {
            get {
                return ResourceManager.GetString("Country_FO", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_FR {
            get {
                return ResourceManager.GetString("Country_FR", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_GA {
            get {
                return ResourceManager.GetString("Country_GA", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_GB {
            get {
                return ResourceManager.GetString("Country_GB", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_GD {
            get {
                return ResourceManager.GetString("Country_GD", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_GE {
            get {
                return ResourceManager.GetString("Country_GE", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_GF {
            get {
                return ResourceManager.GetString("Country_GF", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_GG {
            get {
                return ResourceManager.GetString("Country_GG", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_GH {
            get {
                return ResourceManager.GetString("Country_GH", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_GI {
            get {
                return ResourceManager.GetString("Country_GI", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_GL {
            get {
                return ResourceManager.GetString("Country_GL", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_GM {
            get {
                return ResourceManager.GetString("Country_GM", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_GN {
            get {
                return ResourceManager.GetString("Country_GN", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_GP {
            get {
                return ResourceManager.GetString("Country_GP", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_GQ {
            get {
                return ResourceManager.GetString("Country_GQ", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_GR {
            get {
                return ResourceManager.GetString("Country_GR", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_GS {
            get {
                return ResourceManager.GetString("Country_GS", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_GT {
            get {
                return ResourceManager.GetString("Country_GT", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_GU {
            get {
                return ResourceManager.GetString("Country_GU", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_GW {
            get {
                return ResourceManager.GetString("Country_GW", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_GY {
            get {
                return ResourceManager.GetString("Country_GY", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_HK {
            get {
                return ResourceManager.GetString("Country_HK", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_HM {
            get {
                return ResourceManager.GetString("Country_HM", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_HN {
            get {
                return ResourceManager.GetString("Country_HN", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_HR {
            get {
                return ResourceManager.GetString("Country_HR", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_HT {
            get {
                return ResourceManager.GetString("Country_HT", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_HU {
            get {
                return ResourceManager.GetString("Country_HU", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_CH {
            get {
                return ResourceManager.GetString("Country_CH", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_ID {
            get {
                return ResourceManager.GetString("Country_ID", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_IE {
            get {
                return ResourceManager.GetString("Country_IE", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_IL {
            get {
                return ResourceManager.GetString("Country_IL", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_IM {
            get {
                return ResourceManager.GetString("Country_IM", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_IN {
            get {
                return ResourceManager.GetString("Country_IN", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_IO {
            get {
                return ResourceManager.GetString("Country_IO", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_IQ {
            get {
                return ResourceManager.GetString("Country_IQ", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_IR {
            get {
                return ResourceManager.GetString("Country_IR", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_IS {
            get {
                return ResourceManager.GetString("Country_IS", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_IT {
            get {
                return ResourceManager.GetString("Country_IT", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_JE {
            get {
                return ResourceManager.GetString("Country_JE", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_JM {
            get {
                return ResourceManager.GetString("Country_JM", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_JO {
            get {
                return ResourceManager.GetString("Country_JO", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_JP {
            get {
                return ResourceManager.GetString("Country_JP", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_KE {
            get {
                return ResourceManager.GetString("Country_KE", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_KG {
            get {
                return ResourceManager.GetString("Country_KG", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_KH {
            get {
                return ResourceManager.GetString("Country_KH", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_KI {
            get {
                return ResourceManager.GetString("Country_KI", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_KM {
            get {
                return ResourceManager.GetString("Country_KM", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_KN {
            get {
                return ResourceManager.GetString("Country_KN", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_KP {
            get {
                return ResourceManager.GetString("Country_KP", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_KR {
            get {
                return ResourceManager.GetString("Country_KR", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_KW {
            get {
                return ResourceManager.GetString("Country_KW", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_KY {
            get {
                return ResourceManager.GetString("Country_KY", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_KZ {
            get {
                return ResourceManager.GetString("Country_KZ", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_L {
            get {
                return ResourceManager.GetString("Country_L", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_LA {
            get {
                return ResourceManager.GetString("Country_LA", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_LB {
            get {
                return ResourceManager.GetString("Country_LB", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_LC {
            get {
                return ResourceManager.GetString("Country_LC", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_LI {
            get {
                return ResourceManager.GetString("Country_LI", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_LK {
            get {
                return ResourceManager.GetString("Country_LK", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_LS {
            get {
                return ResourceManager.GetString("Country_LS", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_LT {
            get {
                return ResourceManager.GetString("Country_LT", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_LU {
            get {
                return ResourceManager.GetString("Country_LU", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_LV {
            get {
                return ResourceManager.GetString("Country_LV", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_LY {
            get {
                return ResourceManager.GetString("Country_LY", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MA {
            get {
                return ResourceManager.GetString("Country_MA", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MC {
            get {
                return ResourceManager.GetString("Country_MC", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MD {
            get {
                return ResourceManager.GetString("Country_MD", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_ME {
            get {
                return ResourceManager.GetString("Country_ME", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MF {
            get {
                return ResourceManager.GetString("Country_MF", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MG {
            get {
                return ResourceManager.GetString("Country_MG", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MH {
            get {
                return ResourceManager.GetString("Country_MH", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MK {
            get {
                return ResourceManager.GetString("Country_MK", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_ML {
            get {
                return ResourceManager.GetString("Country_ML", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MM {
            get {
                return ResourceManager.GetString("Country_MM", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MN {
            get {
                return ResourceManager.GetString("Country_MN", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MO {
            get {
                return ResourceManager.GetString("Country_MO", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MP {
            get {
                return ResourceManager.GetString("Country_MP", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MQ {
            get {
                return ResourceManager.GetString("Country_MQ", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MR {
            get {
                return ResourceManager.GetString("Country_MR", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MS {
            get {
                return ResourceManager.GetString("Country_MS", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MT {
            get {
                return ResourceManager.GetString("Country_MT", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MU {
            get {
                return ResourceManager.GetString("Country_MU", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MV {
            get {
                return ResourceManager.GetString("Country_MV", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MW {
            get {
                return ResourceManager.GetString("Country_MW", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MX {
            get {
                return ResourceManager.GetString("Country_MX", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MY {
            get {
                return ResourceManager.GetString("Country_MY", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_MZ {
            get {
                return ResourceManager.GetString("Country_MZ", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_NA {
            get {
                return ResourceManager.GetString("Country_NA", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_NC {
            get {
                return ResourceManager.GetString("Country_NC", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_NE {
            get {
                return ResourceManager.GetString("Country_NE", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_NF {
            get {
                return ResourceManager.GetString("Country_NF", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_NG {
            get {
                return ResourceManager.GetString("Country_NG", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_NI {
            get {
                return ResourceManager.GetString("Country_NI", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_NL {
            get {
                return ResourceManager.GetString("Country_NL", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_NO {
            get {
                return ResourceManager.GetString("Country_NO", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_NotSelected {
            get {
                return ResourceManager.GetString("Country_NotSelected", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_NP {
            get {
                return ResourceManager.GetString("Country_NP", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_NR {
            get {
                return ResourceManager.GetString("Country_NR", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_NU {
            get {
                return ResourceManager.GetString("Country_NU", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_NZ {
            get {
                return ResourceManager.GetString("Country_NZ", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_OM {
            get {
                return ResourceManager.GetString("Country_OM", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_PA {
            get {
                return ResourceManager.GetString("Country_PA", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_PE {
            get {
                return ResourceManager.GetString("Country_PE", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_PF {
            get {
                return ResourceManager.GetString("Country_PF", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_PG {
            get {
                return ResourceManager.GetString("Country_PG", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_PH {
            get {
                return ResourceManager.GetString("Country_PH", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_PK {
            get {
                return ResourceManager.GetString("Country_PK", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_PL {
            get {
                return ResourceManager.GetString("Country_PL", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_PM {
            get {
                return ResourceManager.GetString("Country_PM", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_PN {
            get {
                return ResourceManager.GetString("Country_PN", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_PR {
            get {
                return ResourceManager.GetString("Country_PR", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_PS {
            get {
                return ResourceManager.GetString("Country_PS", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_PT {
            get {
                return ResourceManager.GetString("Country_PT", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_PW {
            get {
                return ResourceManager.GetString("Country_PW", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_PY {
            get {
                return ResourceManager.GetString("Country_PY", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_QA {
            get {
                return ResourceManager.GetString("Country_QA", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_RE {
            get {
                return ResourceManager.GetString("Country_RE", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_RO {
            get {
                return ResourceManager.GetString("Country_RO", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_RS {
            get {
                return ResourceManager.GetString("Country_RS", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_RU {
            get {
                return ResourceManager.GetString("Country_RU", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_RW {
            get {
                return ResourceManager.GetString("Country_RW", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_SA {
            get {
                return ResourceManager.GetString("Country_SA", resourceCulture) ?? string.Empty;
            }
        }
        
        public static string Country_SB {
            get {
                return ResourceManager.GetString("Country_SB", resourceCulture) ?? string.Empty;
            }
        }
    }
}
