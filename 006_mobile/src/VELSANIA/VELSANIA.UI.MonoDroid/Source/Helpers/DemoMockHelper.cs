/*
 * Copies bundled mock-data assets into writable storage when the bundled settings version differs
 * from the installed one, or when a copy is forced. PackageMockFiles reads the version from the
 * settings asset and compares it with GetCurrentMockDataVersion, which reads the installed
 * settings file under the library path. On a mismatch it deletes the target mock folder and calls
 * CopyAssetFolder. That method walks a file-list asset line by line and copies each listed asset
 * through CopyAsset. Failures are logged and returned as an ErrorData, and null means the copy
 * succeeded or was not needed.
 */
using System;
using System.IO;
using Android.Content.Res;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.Error;
using VELSANIA.Core.Helpers;
using Newtonsoft.Json.Linq;

namespace VELSANIA.UI.Helpers
{
	public static class DemoMockHelper
	{
		#region Public

		/// <summary>
		/// Example: if the bundled version is 3 and nothing is installed, the current version reads
		/// as -1, so the files are copied. If version 3 is already installed, the copy is skipped
		/// unless isForceCopy is set.
		/// </summary>
		public static ErrorData PackageMockFiles(AssetManager assetManager, string fromAssetPath, string toPath, bool isForceCopy)
		{
			ErrorData errorData = null;

			try
			{
				Stream inputStream = assetManager.Open(MockDataJson.MOCK_DATA_FOLDER + MockDataJson.MOCK_DATA_SETTING_FILE_PATH);

				if (inputStream != null)
				{
					string JsonString = string.Empty;

					using (var reader = new StreamReader(inputStream))
					{
						JsonString = reader.ReadToEnd();
						reader.Close();
					}

					inputStream.Close();
					inputStream = null;

					var jsonValue = JObject.Parse(JsonString);
					// A settings asset without a version reads as 0. This still differs from the
					// -1 reported for a missing install.
					var newVersion = jsonValue.GetTokenInt(MockDataJson.MOCK_SETTINGS_VERSION, 0);
					var currentVersion = GetCurrentMockDataVersion();

					if (currentVersion != newVersion || isForceCopy)
					{
						string mockDataFolderPath = Path.Combine(toPath, MockDataJson.MOCK_DATA_FOLDER);

						// The whole folder is removed first because CopyAsset opens files with
						// OpenOrCreate, which does not truncate. Without this step, a shorter new
						// file would keep the trailing bytes of the old one, and files no longer
						// listed would remain.
						if (Directory.Exists(mockDataFolderPath))
						{
							// Existed, clean it firstly then do initialization
							Directory.Delete(mockDataFolderPath, true);
						}

						// The copy's result replaces the null, so a copy failure is what the
						// caller sees.
						errorData = CopyAssetFolder(assetManager, toPath);
					}
				}
				else
				{
					D.LogW("Default settings folder not exist");

					errorData = new ErrorData();
					errorData.Code = 12289;
					errorData.Origin = ErrorOrigin.UNKNOWN;
				}
			}
			catch (Exception ex)
			{
				D.LogW("Failed to initialize mock data: " + ex.Message);

				errorData = new ErrorData();
				errorData.Code = 12290;
				errorData.Origin = ErrorOrigin.UNKNOWN;
			}

			return errorData;
		}

		#endregion

		#region Private

		static ErrorData CopyAssetFolder(AssetManager assetManager, string toPath)
		{
			ErrorData errorData = null;

			try
			{
				using (Stream inputStream = assetManager.Open(MockDataJson.MOCK_DATA_FOLDER + MockDataJson.MOCK_DATA_FILE_LIST))
				{
					if (inputStream != null)
					{
						using (var reader = new StreamReader(inputStream))
						{
							// Each line is an asset path that serves both as the source and as the
							// relative destination under toPath. The loop ends when ReadLine
							// returns null at the end of the list.
							var fileName = reader.ReadLine();

							while (fileName != null)
							{
								var createFolder = Path.Combine(PathHelper.GetLibraryPath(), Path.GetDirectoryName(fileName));
								// CreateDirectory does nothing if the folder already exists, so
								// files that share a subfolder are handled without error.
								Directory.CreateDirectory(createFolder);
								CopyAsset(assetManager, fileName, Path.Combine(toPath, fileName));
								fileName = reader.ReadLine();
							}

							reader.Close();
						}
					}

					inputStream.Close();
				}
			}
			catch (Exception ex)
			{
				// The first file that fails stops the loop. Files copied before it stay in place,
				// and an error is returned.
				D.LogW("Failed to initialize mock data: " + ex.Message);

				errorData = new ErrorData();
				errorData.Code = 12290;
				errorData.Origin = ErrorOrigin.UNKNOWN;
			}

			return errorData;
		}

		static int GetCurrentMockDataVersion()
		{
			// The value stays -1 when the folder or settings file is absent, or when reading or
			// parsing throws. Each of these cases leads PackageMockFiles to copy again.
			var version = -1;

			try
			{
				var mockDataDir = GetMockDataPath();

				if (Directory.Exists(mockDataDir))
				{
					var SettingFile = Path.Combine(mockDataDir, MockDataJson.MOCK_DATA_SETTING_FILE_PATH);

					if (File.Exists(SettingFile))
					{
						var jsonValue = JObject.Parse(ReadFromFile(SettingFile));

						if (jsonValue != null)
						{
							version = jsonValue.GetTokenInt(MockDataJson.MOCK_SETTINGS_VERSION, -1);
						}
					}
				}
			}
			catch (Exception ex)
			{
				D.LogW("Failed to get current mock data version: " + ex.Message);
			}

			return version;
		}

		static string GetMockDataPath()
		{
			return Path.Combine(PathHelper.GetLibraryPath(), MockDataJson.MOCK_DATA_FOLDER);
		}

		static string ReadFromFile(string filePath)
		{
			string contents = string.Empty;

			if (File.Exists(filePath))
			{
				// Returns an empty string when the file does not exist.
				using (var reader = new StreamReader(filePath)) { contents = reader.ReadToEnd(); }
			}

			return contents;
		}

		static void CopyAsset(AssetManager assetManager, string fromAssetPath, string toPath)
		{
			D.LogW("Copy File: " + fromAssetPath);

			using (Stream outputStream = new FileStream(toPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
			{
				using (Stream inputStream = assetManager.Open(fromAssetPath))
				{
					inputStream.CopyTo(outputStream);
					inputStream.Close();

					outputStream.Flush();
					outputStream.Close();
				}
			}
		}

		#endregion
	}
}
