namespace SelectExistingRequestPlugin.Resources
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ResXResourceManager", "1.0.0.0")]
    public enum StringResourceKey
    {
        Cancel,
        Dialog_Select,
        Error,
        GetRequestFromCaPlugin_CommucationWithDortelorServers,
        GetRequestFromCaPlugin_DownloadingRequest,
        GetRequestFromCaPlugin_FileReqIdNotFound_Part1,
        GetRequestFromCaPlugin_FileReqIdNotFound_Part2,
        GetRequestFromCaPlugin_GetRequestFromCa_Description,
        GetRequestFromCaPlugin_GetRequestFromCa_FileDialog,
        GetRequestFromCaPlugin_GetRequestFromCa_Title,
        GetRequestFromCaPlugin_TextBox,
        GetRequestFromCaPlugin_Validate_LengthLimit_Part1,
        GetRequestFromCaPlugin_Validate_LengthLimit_Part2,
        GetRequestFromCaPlugin_Validate_NumbersOnly,
        OK,
        SelectRequestFromCardPlugin_ExecuteAsync_CouldNotLoadSmartCard_part1,
        SelectRequestFromCardPlugin_ExecuteAsync_CouldNotLoadSmartCard_part2,
        SelectRequestFromCardPlugin_ExecuteAsync_CouldNotLoadSmartCard_part3,
        SelectRequestFromCardPlugin_ExecuteAsync_ErrorNoCardFound,
        SelectRequestFromCardPlugin_ExecuteAsync_ErrorWhileLoadingSmartCardData,
        SelectRequestFromCardPlugin_ExecuteAsync_LoadingRequestsFromCard,
        SelectRequestFromCardPlugin_ExecuteAsync_LoadingSmartCards,
        SelectRequestFromCardPlugin_ExportRequestAsync_NoRequestOnCard_Message_part1,
        SelectRequestFromCardPlugin_ExportRequestAsync_NoRequestOnCard_Message_part2,
        SelectRequestFromCardPlugin_ExportRequestAsync_NoRequestOnCard_Title,
        SelectRequestFromCardPlugin_GetCardAsync_SelectSmartCard,
        SelectRequestFromCardPlugin_GetCardAsync_SelectSmartCardToLoadRequestFrom,
        SelectRequestFromCardPlugin_SelectRequestFromCard_Description,
        SelectRequestFromCardPlugin_SelectRequestFromCard_Title,
        SelectRequestFromFilePlugin_AllFiles_FileDialog_FileFilter,
        SelectRequestFromFilePlugin_AllFiles_FileDialog_FileName,
        SelectRequestFromFilePlugin_FileNotFound_Part1,
        SelectRequestFromFilePlugin_FileNotFound_Part2,
        SelectRequestFromFilePlugin_RequestFile_FileDialog_FileFilter,
        SelectRequestFromFilePlugin_RequestFile_FileDialog_FileName,
        SelectRequestFromFilePlugin_SelectRequestFromFile_Description,
        SelectRequestFromFilePlugin_SelectRequestFromFile_FileDialog,
        SelectRequestFromFilePlugin_SelectRequestFromFile_Title,
        WaitDialog_Title,
    }

    public static class StrKeys
    {
        public const string Cancel = nameof(Cancel);
        public const string Dialog_Select = nameof(Dialog_Select);
        public const string Error = nameof(Error);
        public const string GetRequestFromCaPlugin_CommucationWithDortelorServers = nameof(GetRequestFromCaPlugin_CommucationWithDortelorServers);
        public const string GetRequestFromCaPlugin_DownloadingRequest = nameof(GetRequestFromCaPlugin_DownloadingRequest);
        public const string GetRequestFromCaPlugin_FileReqIdNotFound_Part1 = nameof(GetRequestFromCaPlugin_FileReqIdNotFound_Part1);
        public const string GetRequestFromCaPlugin_FileReqIdNotFound_Part2 = nameof(GetRequestFromCaPlugin_FileReqIdNotFound_Part2);
        public const string GetRequestFromCaPlugin_GetRequestFromCa_Description = nameof(GetRequestFromCaPlugin_GetRequestFromCa_Description);
        public const string GetRequestFromCaPlugin_GetRequestFromCa_FileDialog = nameof(GetRequestFromCaPlugin_GetRequestFromCa_FileDialog);
        public const string GetRequestFromCaPlugin_GetRequestFromCa_Title = nameof(GetRequestFromCaPlugin_GetRequestFromCa_Title);
        public const string GetRequestFromCaPlugin_TextBox = nameof(GetRequestFromCaPlugin_TextBox);
        public const string GetRequestFromCaPlugin_Validate_LengthLimit_Part1 = nameof(GetRequestFromCaPlugin_Validate_LengthLimit_Part1);
        public const string GetRequestFromCaPlugin_Validate_LengthLimit_Part2 = nameof(GetRequestFromCaPlugin_Validate_LengthLimit_Part2);
        public const string GetRequestFromCaPlugin_Validate_NumbersOnly = nameof(GetRequestFromCaPlugin_Validate_NumbersOnly);
        public const string OK = nameof(OK);
        public const string SelectRequestFromCardPlugin_ExecuteAsync_CouldNotLoadSmartCard_part1 = nameof(SelectRequestFromCardPlugin_ExecuteAsync_CouldNotLoadSmartCard_part1);
        public const string SelectRequestFromCardPlugin_ExecuteAsync_CouldNotLoadSmartCard_part2 = nameof(SelectRequestFromCardPlugin_ExecuteAsync_CouldNotLoadSmartCard_part2);
        public const string SelectRequestFromCardPlugin_ExecuteAsync_CouldNotLoadSmartCard_part3 = nameof(SelectRequestFromCardPlugin_ExecuteAsync_CouldNotLoadSmartCard_part3);
        public const string SelectRequestFromCardPlugin_ExecuteAsync_ErrorNoCardFound = nameof(SelectRequestFromCardPlugin_ExecuteAsync_ErrorNoCardFound);
        public const string SelectRequestFromCardPlugin_ExecuteAsync_ErrorWhileLoadingSmartCardData = nameof(SelectRequestFromCardPlugin_ExecuteAsync_ErrorWhileLoadingSmartCardData);
        public const string SelectRequestFromCardPlugin_ExecuteAsync_LoadingRequestsFromCard = nameof(SelectRequestFromCardPlugin_ExecuteAsync_LoadingRequestsFromCard);
        public const string SelectRequestFromCardPlugin_ExecuteAsync_LoadingSmartCards = nameof(SelectRequestFromCardPlugin_ExecuteAsync_LoadingSmartCards);
        public const string SelectRequestFromCardPlugin_ExportRequestAsync_NoRequestOnCard_Message_part1 = nameof(SelectRequestFromCardPlugin_ExportRequestAsync_NoRequestOnCard_Message_part1);
        public const string SelectRequestFromCardPlugin_ExportRequestAsync_NoRequestOnCard_Message_part2 = nameof(SelectRequestFromCardPlugin_ExportRequestAsync_NoRequestOnCard_Message_part2);
        public const string SelectRequestFromCardPlugin_ExportRequestAsync_NoRequestOnCard_Title = nameof(SelectRequestFromCardPlugin_ExportRequestAsync_NoRequestOnCard_Title);
        public const string SelectRequestFromCardPlugin_GetCardAsync_SelectSmartCard = nameof(SelectRequestFromCardPlugin_GetCardAsync_SelectSmartCard);
        public const string SelectRequestFromCardPlugin_GetCardAsync_SelectSmartCardToLoadRequestFrom = nameof(SelectRequestFromCardPlugin_GetCardAsync_SelectSmartCardToLoadRequestFrom);
        public const string SelectRequestFromCardPlugin_SelectRequestFromCard_Description = nameof(SelectRequestFromCardPlugin_SelectRequestFromCard_Description);
        public const string SelectRequestFromCardPlugin_SelectRequestFromCard_Title = nameof(SelectRequestFromCardPlugin_SelectRequestFromCard_Title);
        public const string SelectRequestFromFilePlugin_AllFiles_FileDialog_FileFilter = nameof(SelectRequestFromFilePlugin_AllFiles_FileDialog_FileFilter);
        public const string SelectRequestFromFilePlugin_AllFiles_FileDialog_FileName = nameof(SelectRequestFromFilePlugin_AllFiles_FileDialog_FileName);
        public const string SelectRequestFromFilePlugin_FileNotFound_Part1 = nameof(SelectRequestFromFilePlugin_FileNotFound_Part1);
        public const string SelectRequestFromFilePlugin_FileNotFound_Part2 = nameof(SelectRequestFromFilePlugin_FileNotFound_Part2);
        public const string SelectRequestFromFilePlugin_RequestFile_FileDialog_FileFilter = nameof(SelectRequestFromFilePlugin_RequestFile_FileDialog_FileFilter);
        public const string SelectRequestFromFilePlugin_RequestFile_FileDialog_FileName = nameof(SelectRequestFromFilePlugin_RequestFile_FileDialog_FileName);
        public const string SelectRequestFromFilePlugin_SelectRequestFromFile_Description = nameof(SelectRequestFromFilePlugin_SelectRequestFromFile_Description);
        public const string SelectRequestFromFilePlugin_SelectRequestFromFile_FileDialog = nameof(SelectRequestFromFilePlugin_SelectRequestFromFile_FileDialog);
        public const string SelectRequestFromFilePlugin_SelectRequestFromFile_Title = nameof(SelectRequestFromFilePlugin_SelectRequestFromFile_Title);
        public const string WaitDialog_Title = nameof(WaitDialog_Title);
    }
}
