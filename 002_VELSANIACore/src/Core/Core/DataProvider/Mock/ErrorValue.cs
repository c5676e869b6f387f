using VELSANIA.Core.Error;

namespace VELSANIA.Core
{
    /// <summary>
    /// Error codes of the demo (mock) data.
    /// </summary>
    public static class ErrorValue
    {
        public const int NotFoundMockDataSetting = ClientErrorCode.MOCK_SETTINGS_FILE_NOT_FOUND;
        public const int NotFoundMockDataSettingFolder = ClientErrorCode.MOCK_SETTINGS_FOLDER_NOT_FOUND;
        public const int FailedToCopyMockMasterData = ClientErrorCode.MOCK_INIT_FAILED;
        public const int FailedToClearOldMasterData = ClientErrorCode.MOCK_REMOVE_CURRENT_DATA;
        public const int NotFoundMockData = ClientErrorCode.MOCK_LOAD_DATA;
        public const int NotFoundMockCulturesData = ClientErrorCode.MOCK_LOAD_CULTURES;
        public const int NotFoundMockUserProfilesData = ClientErrorCode.MOCK_LOAD_CURRENT_USERPROFILES;
        public const int FailedToCopyNewMasterData = ClientErrorCode.MOCK_COPY_DATA;
    }
}
