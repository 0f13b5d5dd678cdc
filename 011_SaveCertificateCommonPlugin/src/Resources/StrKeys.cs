using System.CodeDom.Compiler;

namespace SaveCertificateCommonPlugin.Resources
{
    public static class StrKeys
    {
        public const string Dialog_Cancel = nameof(StringResourceKey.Dialog_Cancel);
        public const string Dialog_No = nameof(StringResourceKey.Dialog_No);
        public const string Dialog_Select = nameof(StringResourceKey.Dialog_Select);
        public const string Dialog_Yes = nameof(StringResourceKey.Dialog_Yes);
        public const string Error = nameof(StringResourceKey.Error);
        public const string SaveCertificateToCardPlugin_ExecuteAsync_ErrorWhileSavingCertificatesOnSmartCard = nameof(StringResourceKey.SaveCertificateToCardPlugin_ExecuteAsync_ErrorWhileSavingCertificatesOnSmartCard);
        public const string SaveCertificateToCardPlugin_ExecuteAsync_LoadingSmartCards = nameof(StringResourceKey.SaveCertificateToCardPlugin_ExecuteAsync_LoadingSmartCards);
        public const string SaveCertificateToCardPlugin_ExecuteAsync_SavingCertificateOnSmartCard = nameof(StringResourceKey.SaveCertificateToCardPlugin_ExecuteAsync_SavingCertificateOnSmartCard);
        public const string SaveCertificateToCardPlugin_ExecuteAsync_SavingCertificatesOnSmartCard = nameof(StringResourceKey.SaveCertificateToCardPlugin_ExecuteAsync_SavingCertificatesOnSmartCard);
        public const string SaveCertificateToCardPlugin_HadnleErrorResultAsync_CouldNotSaveCertificate = nameof(StringResourceKey.SaveCertificateToCardPlugin_HadnleErrorResultAsync_CouldNotSaveCertificate);
        public const string SaveCertificateToCardPlugin_HadnleErrorResultAsync_CouldNotSaveCertificateToSmartCard = nameof(StringResourceKey.SaveCertificateToCardPlugin_HadnleErrorResultAsync_CouldNotSaveCertificateToSmartCard);
        public const string SaveCertificateToCardPlugin_HadnleErrorResultAsync_SmartCardNotFound = nameof(StringResourceKey.SaveCertificateToCardPlugin_HadnleErrorResultAsync_SmartCardNotFound);
        public const string SaveCertificateToCardPlugin_HadnleErrorResultAsync_SmartCardWithNumberNotFound = nameof(StringResourceKey.SaveCertificateToCardPlugin_HadnleErrorResultAsync_SmartCardWithNumberNotFound);
        public const string SaveCertificateToCardPlugin_SaveCertificateOnCard = nameof(StringResourceKey.SaveCertificateToCardPlugin_SaveCertificateOnCard);
        public const string SaveCertificateToCardPlugin_SelectSmartCardAsync_SelectSmartCard = nameof(StringResourceKey.SaveCertificateToCardPlugin_SelectSmartCardAsync_SelectSmartCard);
        public const string SaveCertificateToCardPlugin_SelectSmartCardAsync_SelectSmartCardWhereToSaveCertificate = nameof(StringResourceKey.SaveCertificateToCardPlugin_SelectSmartCardAsync_SelectSmartCardWhereToSaveCertificate);
        public const string SaveCertificateToFilePlugin_ExecuteAsync_SelectFolderToSaveCertificate = nameof(StringResourceKey.SaveCertificateToFilePlugin_ExecuteAsync_SelectFolderToSaveCertificate);
        public const string SaveCertificateToFilePlugin_PleaseWait = nameof(StringResourceKey.SaveCertificateToFilePlugin_PleaseWait);
        public const string SaveCertificateToFilePlugin_SaveCertificatesToFile_FileDialogTitle = nameof(StringResourceKey.SaveCertificateToFilePlugin_SaveCertificatesToFile_FileDialogTitle);
        public const string SaveCertificateToFilePlugin_SavingCertificatesToFile = nameof(StringResourceKey.SaveCertificateToFilePlugin_SavingCertificatesToFile);
    }

    [GeneratedCode("ResXResourceManager", "1.0.0.0")]
    public enum StringResourceKey
    {
        Dialog_Cancel,

        Dialog_No,

        Dialog_Select,

        Dialog_Yes,

        Error,

        SaveCertificateToCardPlugin_ExecuteAsync_ErrorWhileSavingCertificatesOnSmartCard,

        SaveCertificateToCardPlugin_ExecuteAsync_LoadingSmartCards,

        SaveCertificateToCardPlugin_ExecuteAsync_SavingCertificateOnSmartCard,

        SaveCertificateToCardPlugin_ExecuteAsync_SavingCertificatesOnSmartCard,

        SaveCertificateToCardPlugin_HadnleErrorResultAsync_CouldNotSaveCertificate,

        SaveCertificateToCardPlugin_HadnleErrorResultAsync_CouldNotSaveCertificateToSmartCard,

        SaveCertificateToCardPlugin_HadnleErrorResultAsync_SmartCardNotFound,

        SaveCertificateToCardPlugin_HadnleErrorResultAsync_SmartCardWithNumberNotFound,

        SaveCertificateToCardPlugin_SaveCertificateOnCard,

        SaveCertificateToCardPlugin_SelectSmartCardAsync_SelectSmartCard,

        SaveCertificateToCardPlugin_SelectSmartCardAsync_SelectSmartCardWhereToSaveCertificate,

        SaveCertificateToFilePlugin_ExecuteAsync_SelectFolderToSaveCertificate,

        SaveCertificateToFilePlugin_PleaseWait,

        SaveCertificateToFilePlugin_SaveCertificatesToFile_FileDialogTitle,

        SaveCertificateToFilePlugin_SavingCertificatesToFile,
    }
}
