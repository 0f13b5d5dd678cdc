/*
 * Declares string constants whose values repeat their own identifiers, so calling code can refer
 * to each key through a compile-checked name instead of a raw literal. A misspelled constant name
 * fails to build, while a misspelled literal would compile unnoticed.
 */
namespace NewCertCreateRequestPlugin.Resources
{
    /// <summary>
    /// Holds only const members, so their values are copied into every referencing assembly at
    /// build time, and changing a value means rebuilding those callers too.
    /// </summary>
    public static class StrKeys
    {
        /// <summary>
        /// Unprefixed keys such as buttons, dialogs and titles are general labels; prefixed keys
        /// below follow a Class_Method_Meaning naming pattern.
        /// </summary>
        public const string BtnCancel = "BtnCancel";
        public const string BtnChoose = "BtnChoose";
        /// <summary>
        /// Renaming the identifier with a refactoring tool leaves this string value unchanged, so
        /// name and value can drift apart unless both are edited together.
        /// </summary>
        public const string ClientCertificateRenewalPlugin_OnExecutingAsync_DoYouWantToChangeCardOnRenewal = "ClientCertificateRenewalPlugin_OnExecutingAsync_DoYouWantToChangeCardOnRenewal";
        public const string ClientCertificateRenewalPlugin_OnExecutingAsync_ChangeCard = "ClientCertificateRenewalPlugin_OnExecutingAsync_ChangeCard";
        public const string ClientCertificateRenewalPlugin_UiActionText = "ClientCertificateRenewalPlugin_UiActionText";
        public const string CreateRenewalRequestPlugin_ClientCertificateRenewal = "CreateRenewalRequestPlugin_ClientCertificateRenewal";
        /// <summary>
        /// This key and the next are distinct entries for ExecuteAsync and ExecuteUnsafeAsync, so
        /// the two error texts can differ.
        /// </summary>
        public const string CreateRenewalRequestPluginBase_ExecuteAsync_ErrorWhileCreatingRequest = "CreateRenewalRequestPluginBase_ExecuteAsync_ErrorWhileCreatingRequest";
        public const string CreateRenewalRequestPluginBase_ExecuteUnsafeAsync_ErrorWhileCreatingRenewalRequest = "CreateRenewalRequestPluginBase_ExecuteUnsafeAsync_ErrorWhileCreatingRenewalRequest";
        public const string CreateRenewalRequestPluginBase_ExecuteUnsafeAsync_GeneratingRenewalRequest = "CreateRenewalRequestPluginBase_ExecuteUnsafeAsync_GeneratingRenewalRequest";
        public const string CreateRenewalRequestPluginBase_ExecuteUnsafeAsync_LoadingSmartCards = "CreateRenewalRequestPluginBase_ExecuteUnsafeAsync_LoadingSmartCards";
        public const string CreateRenewalRequestPluginBase_ExecuteUnsafeAsync_NoCardInOpraReader = "CreateRenewalRequestPluginBase_ExecuteUnsafeAsync_NoCardInOpraReader";
        public const string CreateRenewalRequestPluginBase_ExecuteUnsafeAsync_SelectSmartCardWithCertificateToRenew = "CreateRenewalRequestPluginBase_ExecuteUnsafeAsync_SelectSmartCardWithCertificateToRenew";
        /// <summary>
        /// The _Operator suffix makes this a separate key from the previous one, not an alias of
        /// it.
        /// </summary>
        public const string CreateRenewalRequestPluginBase_ExecuteUnsafeAsync_SelectSmartCardWithCertificateToRenew_Operator = "CreateRenewalRequestPluginBase_ExecuteUnsafeAsync_SelectSmartCardWithCertificateToRenew_Operator";
        public const string CreateRenewalRequestPluginBase_FilterCardsWithoutCertificate_CheckingSmartCardNo = "CreateRenewalRequestPluginBase_FilterCardsWithoutCertificate_CheckingSmartCardNo";
        public const string CreateRenewalRequestPluginBase_SelectSmartCardAsync_NoSmartCardFoundForRenewal = "CreateRenewalRequestPluginBase_SelectSmartCardAsync_NoSmartCardFoundForRenewal";
        public const string CreateRenewalRequestPluginBase_SelectSmartCardAsync_SelectSmartCardForRenewal = "CreateRenewalRequestPluginBase_SelectSmartCardAsync_SelectSmartCardForRenewal";
        /// <summary>
        /// Each value here duplicates its identifier exactly, so the key text is fixed by how the
        /// constant is spelled.
        /// </summary>
        public const string CreateRequestCommonPlugin_ExecuteAsync_NewCertIsRunning = "CreateRequestCommonPlugin_ExecuteAsync_NewCertIsRunning";
        public const string CreateRequestCommonPlugin_ExecuteAsync_PleaseWait = "CreateRequestCommonPlugin_ExecuteAsync_PleaseWait";
        public const string CreateRequestCommonPlugin_PluginUiText = "CreateRequestCommonPlugin_PluginUiText";
        public const string Dialog_No = "Dialog_No";
        /// <summary>
        /// Dialog_Yes and the standalone Yes key further down are different strings, not two names
        /// for one key.
        /// </summary>
        public const string Dialog_Yes = "Dialog_Yes";
        public const string ErrTitle = "ErrTitle";
        public const string FIndSmartCard_NoSmartCardFound = "FIndSmartCard_NoSmartCardFound";
        public const string TORTARIOCreateQualifiedRequestPlugin_PluginNameText = "TORTARIOCreateQualifiedRequestPlugin_PluginNameText";
        public const string OperatorCertificateRenewalPlugin_UiActionText = "OperatorCertificateRenewalPlugin_UiActionText";
        public const string SelectCard_Message = "SelectCard_Message";
        public const string SelectCard_Title = "SelectCard_Title";
        public const string WaitDlg_LoadingSmartCard = "WaitDlg_LoadingSmartCard";
        public const string Yes = "Yes";
    }
}
