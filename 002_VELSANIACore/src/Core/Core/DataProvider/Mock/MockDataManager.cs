/*
 * Manages the demo data set. It recognises a demo login, sets the server culture from the demo
 * username, installs the bundled mock data into the library folder that MockDataJsonReader reads,
 * and builds server info from that data. Installation compares an integer version in the source
 * folder's settings file with the one in the installed folder. When they differ, or when
 * Initialize gets the reset password, the installed folder is deleted and the source tree is
 * copied in its place. The install steps return an ErrorData describing the failure, or null when
 * nothing failed or nothing needed copying, rather than throwing.
 */
using System;
using System.IO;
using VELSANIA.Core.Error;
using Common.Util;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.Helpers;

namespace VELSANIA.Core.DataProvider.Mock
{
    public class MockDataManager
    {
        /// <summary>
        /// These are the default values for GetMockServerInfo and equal the fallbacks used there.
        /// GetMockServerInfo never sets MainUnitVersion, so it keeps "NA".
        /// </summary>
        public class MockServerInfo
        {
            public string Id { get; set; }
            public string Version { get; set; }
            public string Name { get; set; }
            public string MainUnitVersion { get; set; }

            public MockServerInfo()
            {
                this.Id = "0";
                this.Version = "NA";
                this.Name = "Demo Farm";
                this.MainUnitVersion = "NA";
            }
        }

        public MockDataManager()
        {
        }

        /// <summary>
        /// The URL must equal demo, with or without the http scheme prefix, ignoring case, and the
        /// username must start with "demo". Url "DEMO" with username "demo_de-DE" is a mock
        /// connection, while url "demo1" is not. Both arguments must be non-null.
        /// </summary>
        public static bool IsMockConnection(string url, string username)
        {
            if (url.ToLower().Equals("demo") || url.ToLower().Equals("http://demo"))
            {
                if (username.ToLower().StartsWith("demo"))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The culture is the second underscore-separated part of the username. "demo_de-DE" gives
        /// "de-DE" and "demo_fr_x" gives "fr", while a null or empty name, or one without an
        /// underscore, keeps "en-US".
        /// </summary>
        public void InitCulture(string username, string[] clientSupportedLocaleIds)
        {
            var defaultCulture = "en-US";

            if (!string.IsNullOrEmpty(username))
            {
                string[] values = username.Split(new char[] { '_' }, StringSplitOptions.None);
                if (values.Length > 1)
                {
                    defaultCulture = values[1];
                }
            }

            // Stored before the controller call because the controller is handed this stored value
            // together with the client's locale ids.
            CoreManager.Instance.ServerSettings.Culture = defaultCulture;

            var controller = new VELSANIA.Core.Main.LanguageController();
            controller.ProcessUserCultureInServer(CoreManager.Instance.ServerSettings.Culture, clientSupportedLocaleIds);
        }

        /// <summary>
        /// Every read by MockDataJsonReader and every install step here uses this folder under the
        /// library path.
        /// </summary>
        public static string GetMockDataPath()
        {
            return System.IO.Path.Combine(PathHelper.GetLibraryPath(), MockDataJson.MOCK_DATA_FOLDER);
        }

        /// <summary>
        /// path is the folder that holds the bundled MOCK_DATA_FOLDER. password must be non-null
        /// because it is compared before the try block, and the value "reset" forces a copy even
        /// when the versions match.
        /// </summary>
        public ErrorData Initialize(string path, string password)
        {
            bool isForce = false;

            if (password.Equals("reset"))
            {
                isForce = true;
            }
            
            ErrorData error = null;
            try
            {
                var newMockDataPath = Path.Combine(path, MockDataJson.MOCK_DATA_FOLDER);
                if (Directory.Exists(newMockDataPath))
                {
                    string settingFilePath = Path.Combine(newMockDataPath, MockDataJson.MOCK_DATA_SETTING_FILE_PATH);
                    if (File.Exists(settingFilePath))
                    {
                        JObject settings = JObject.Parse(ReadFromFile(settingFilePath));
                        // A missing version key reads as 0, while GetCurrentMockDataVersion
                        // reports -1 when nothing is installed, so a first install always copies.
                        int newVersion = settings.GetTokenInt(MockDataJson.MOCK_SETTINGS_VERSION, 0);
                        int currentVersion = GetCurrentMockDataVersion();

                        // An installed version 3 and a source version 4 copy; 4 and 4 copy only
                        // with reset.
                        if (currentVersion != newVersion || isForce)
                        {
                            error = CopyMockDataToLibraryPath(newMockDataPath);
                        }
                    }
                    else
                    {
                        D.LogW("Default settings file not exist");
                        // A missing source settings file or folder is returned as an error and
                        // leaves the installed data as it is.
                        error = new ErrorData();
                        error.Code = ErrorValue.NotFoundMockDataSetting;
                        error.Origin = ErrorOrigin.Client;
                    }
                }
                else
                {
                    D.LogW("Default settings folder not exist");
                    error = new ErrorData();
                    error.Code = ErrorValue.NotFoundMockDataSettingFolder;
                    error.Origin = ErrorOrigin.Client;
                }
            }
            catch (Exception ex)
            {
                // Catches parse and IO failures raised in this method; failures inside the copy
                // are already turned into ErrorData there.
                D.LogW("Failed to initialize mock data: " + ex.Message);
                error = new ErrorData();
                error.Code = ErrorValue.FailedToCopyMockMasterData;
                error.Origin = ErrorOrigin.Client;
            }

            return error;
        }

  
        /// <summary>
        /// Follows the same flow as Initialize without the forced copy. It copies whenever the
        /// versions differ, including when the source version is lower than the installed one.
        /// </summary>
        public ErrorData InitializeIfVersionUp(string path)
        {
            ErrorData error = null;

            try
            {
                var newMockDataPath = Path.Combine(path, MockDataJson.MOCK_DATA_FOLDER);
                if (Directory.Exists(newMockDataPath))
                {
                    string settingFilePath = Path.Combine(newMockDataPath, MockDataJson.MOCK_DATA_SETTING_FILE_PATH);
                    if (File.Exists(settingFilePath))
                    {
                        JObject settings = JObject.Parse(ReadFromFile(settingFilePath));
                        int newVersion = settings.GetTokenInt(MockDataJson.MOCK_SETTINGS_VERSION, 0);
                        int currentVersion = GetCurrentMockDataVersion();

                        if (currentVersion != newVersion)
                        {
                            error = CopyMockDataToLibraryPath(newMockDataPath);
                        }
                    }
                    else
                    {
                        D.LogW("Default settings file not exist");
                        error = new ErrorData();
                        error.Code = ErrorValue.NotFoundMockDataSetting;
                        error.Origin = ErrorOrigin.Client;
                    }
                }
                else
                {
                    D.LogW("Default settings folder not exist");
                    error = new ErrorData();
                    error.Code = ErrorValue.NotFoundMockDataSettingFolder;
                    error.Origin = ErrorOrigin.Client;
                }
            }
            catch (Exception ex)
            {
                D.LogW("Failed to initialize mock data: " + ex.Message);
                error = new ErrorData();
                error.Code = ErrorValue.FailedToCopyMockMasterData;
                error.Origin = ErrorOrigin.Client;
            }

            return error;
        }

        /// <summary>
        /// Starts from the defaults, then takes Id and Version from the Core info static values and
        /// Name from the Core info translation. A missing file or key keeps the default.
        /// </summary>
        public MockServerInfo GetMockServerInfo()
        {
            MockServerInfo info = new MockServerInfo();
            MockDataJsonReader reader = new MockDataJsonReader();

            try
            {
                JToken staticValuesToken = reader.GetStaticValuesToken("Core", "info");
                if (staticValuesToken != null)
                {
                    info.Id = staticValuesToken.GetTokenString(MockDataJson.MOCK_INFO_ID, "0");
                    info.Version = staticValuesToken.GetTokenString(MockDataJson.MOCK_INFO_VERSION, "NA");
                }

                JToken translationToken = reader.GetTranslationToken("Core", "info");
                if (translationToken != null)
                {
                    info.Name = translationToken.GetTokenString(MockDataJson.MOCK_INFO_NAME, "Demo Farm");
                }
            }
            catch (Exception ex)
            {
                D.LogW("Failed to get mock server info: " + ex.Message);
            }

            return info;
        }

        /// <summary>
        /// Returns -1 when the installed folder or settings file is missing, parsing fails, or the
        /// version key is absent.
        /// </summary>
        private int GetCurrentMockDataVersion()
        {
            int current = -1;

            try
            {
                var currentMockDataPath = GetMockDataPath();
                if (Directory.Exists(currentMockDataPath))
                {
                    string settingFilePath = Path.Combine(currentMockDataPath, MockDataJson.MOCK_DATA_SETTING_FILE_PATH);
                    if (File.Exists(settingFilePath))
                    {
                        JObject settings = JObject.Parse(ReadFromFile(settingFilePath));
                        if (settings != null)
                        {
                            current = settings.GetTokenInt(MockDataJson.MOCK_SETTINGS_VERSION, -1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                D.LogW("Failed to get current mock data version: " + ex.Message);
            }

            return current;
        }

        /// <summary>
        /// Deletes the installed folder recursively; null means it was removed or did not exist.
        /// </summary>
        private ErrorData RemoveCurrentMockData()
        {
            ErrorData error = null;

            try
            {
                var currentMockDataPath = GetMockDataPath();
                if (Directory.Exists(currentMockDataPath))
                {
                    Directory.Delete(currentMockDataPath, true);
                }
            }
            catch (Exception ex)
            {
                D.LogW("Failed to remove current mock data: " + ex.Message);
                error = new ErrorData();
                error.Code = ErrorValue.FailedToClearOldMasterData;
                error.Origin = ErrorOrigin.Client;
            }

            return error;
        }

        /// <summary>
        /// Removal runs first so that no stale files survive and the non-overwriting copy never
        /// meets existing files. If removal fails, nothing is copied. A copy that fails partway
        /// leaves the files copied so far in place and returns FailedToCopyNewMasterData.
        /// </summary>
        private ErrorData CopyMockDataToLibraryPath(string sourcePath)
        {
            ErrorData error = this.RemoveCurrentMockData();
            if (error == null)
            {
                try
                {
                    var currentMockDataPath = GetMockDataPath();
                    DirectoryCopy(sourcePath, currentMockDataPath, true);
                }
                catch (Exception ex)
                {
                    D.LogW("Failed to copy mock data: " + ex.Message);
                    error = new ErrorData();
                    error.Code = ErrorValue.FailedToCopyNewMasterData;
                    error.Origin = ErrorOrigin.Client;
                }
            }

            return error;
        }

        private void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                // overwrite is false, so an existing destination file throws IOException, which is
                // why CopyMockDataToLibraryPath deletes the destination first.
                file.CopyTo(temppath, false);
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                // Recurses once per directory level, copying each subfolder into the folder of the
                // same name under the destination.
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }

        /// <summary>
        /// Reads the whole file, or returns an empty string if it is missing. JObject.Parse on that
        /// empty string then throws into the caller's catch.
        /// </summary>
        private string ReadFromFile(string filePath)
        {
            string jsonString = string.Empty;

            if (File.Exists(filePath))
            {
                using (StreamReader reader = new StreamReader(filePath))
                {
                    jsonString = reader.ReadToEnd();
                }
            }

            return jsonString;
        }
    }
}
