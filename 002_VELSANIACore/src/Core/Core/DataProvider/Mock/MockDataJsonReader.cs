/*
 * Reads mock JSON from the installed mock data folder, laid out as plugin folder, section folder
 * and module file. The sections are settings, static values and translations, and translations add
 * one subfolder per locale. The Json methods return the file text or an empty string, and the
 * Token methods parse that text into a JObject or return null. Every public method catches its
 * exceptions and passes a message to D.LogW instead of throwing, so callers must check for empty
 * or null. Translation tokens are filled in with English entries for keys the selected locale
 * lacks.
 */
using System;
using System.IO;
using VELSANIA.Core.Error;
using VELSANIA.Core.Main;
using Common.Util;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.Helpers;

namespace VELSANIA.Core.DataProvider.Mock
{
	public class MockDataJsonReader
	{
        public MockDataJsonReader()
		{
		}

        /// <summary>
        /// Plugin "Core" and module "info" resolve to &lt;mock data&gt;/Core/&lt;settings
        /// section&gt;/info.json; a missing file gives an empty string.
        /// </summary>
        public string GetSettingsJson(string plugin, string module)
        {
            string jsonString = string.Empty;

            try
            {
                string mockDataPath = MockDataManager.GetMockDataPath();
                string pluginPath = Path.Combine(mockDataPath, plugin);
                string settingPath = Path.Combine(pluginPath, MockDataJson.MOCK_SETTINGS_PATH);
                string moduleFilePath = Path.Combine(settingPath, module + ".json");

                if (FileHelper.FileExists(moduleFilePath))
                {
                    jsonString = ReadFromFile(moduleFilePath);
                }
                else
                {
                    D.LogW("Settings mock data not found. (" + plugin + ", " + module + ")");
                }
            }
            catch (Exception ex)
            {
                D.LogW("Failed to get settings json (" + plugin + ", " + module + "): " + ex.Message);
            }

            return jsonString;
        }

        public JToken GetSettingsToken(string plugin, string module)
        {
            JToken token = null;

            try
            {
                string json = this.GetSettingsJson(plugin, module);
                if (!string.IsNullOrEmpty(json))
                {
                    // JObject.Parse throws on text whose root is not an object, such as an array,
                    // and the catch then returns null.
                    token = JObject.Parse(json);
                }
                else
                {
                    D.LogW("Settings json is empty. (" + plugin + ", " + module + ")");
                }
            }
            catch (Exception ex)
            {
                D.LogW("Failed to parse settings token (" + plugin + ", " + module + "): " + ex.Message);
            }

            return token;
        }

        public string GetStaticValuesJson(string plugin, string module)
        {
            string jsonString = string.Empty;

            try
            {
                string mockDataPath = MockDataManager.GetMockDataPath();
                string pluginPath = Path.Combine(mockDataPath, plugin);
                // Same lookup as GetSettingsJson, but under the static-values section.
                string settingPath = Path.Combine(pluginPath, MockDataJson.MOCK_STATIC_VALUES_PATH);
                string moduleFilePath = Path.Combine(settingPath, module + ".json");

                if (FileHelper.FileExists(moduleFilePath))
                {
                    jsonString = ReadFromFile(moduleFilePath);
                }
                else
                {
                    D.LogW("Static values mock data not found. (" + plugin + ", " + module + ")");
                }
            }
            catch (Exception ex)
            {
                D.LogW("Failed to get static values json (" + plugin + ", " + module + "): " + ex.Message);
            }

            return jsonString;
        }

        public JToken GetStaticValuesToken(string plugin, string module)
        {
            JToken token = null;

            try
            {
                string json = this.GetStaticValuesJson(plugin, module);
                if (!string.IsNullOrEmpty(json))
                {
                    token = JObject.Parse(json);
                }
                else
                {
                    // An empty string covers both a missing file and an empty one, so both end
                    // here with a null token.
                    D.LogW("Static values json is empty. (" + plugin + ", " + module + ")");
                }
            }
            catch (Exception ex)
            {
                D.LogW("Failed to get static values token (" + plugin + ", " + module + "): " + ex.Message);
            }

            return token;
        }

        public string GetTranslationJson(string plugin, string module, string locale)
        {
            string jsonString = string.Empty;

            try
            {
                string mockDataPath = MockDataManager.GetMockDataPath();
                string pluginPath = Path.Combine(mockDataPath, plugin);
                string mockTranslationsPath = Path.Combine(pluginPath, MockDataJson.MOCK_TRANSLATIONS_PATH);
                string localePath = Path.Combine(mockTranslationsPath, locale);
                string localeFilePath = Path.Combine(localePath, module + ".json");

                // Falls back to the "en" folder when the requested locale has no file for this
                // module. With locale "fr" and no fr/module.json, en/module.json is read, and the
                // result is empty only if both are missing. A locale file that exists but is empty
                // does not trigger the fallback.
                if (!FileHelper.FileExists(localeFilePath))
                {
                    D.LogW("Selected locale mock data not found. Using back default locale (" + plugin + ", " + module + ")");
                    localePath = Path.Combine(mockTranslationsPath, "en");
                    localeFilePath = Path.Combine(localePath, module + ".json");
                }

                if (FileHelper.FileExists(localeFilePath))
                {
                    jsonString = ReadFromFile(localeFilePath);
                }
                else
                {
                    D.LogW("Translation mock data not found. (" + plugin + ", " + module + ")");
                }
            }
            catch (Exception ex)
            {
                D.LogW("Failed to get translation json (" + plugin + ", " + module + "): " + ex.Message);
            }

            return jsonString;
        }

        public JToken GetTranslationToken(string plugin, string module)
        {
			JToken token = null;
            
			try
			{
                // The locale comes from AppSettings.SelectedLocale. Because GetTranslationJson
                // already falls back to English, token holds the English content whenever the
                // locale file is missing.
                string json = GetTranslationJson(plugin, module, CoreManager.Instance.AppSettings.SelectedLocale);
				if (!string.IsNullOrEmpty(json))
				{
					token = JObject.Parse(json);
                }
                else
                {
                    D.LogW("Translation json is empty. (" + plugin + ", " + module + ")");
                }

                // For any locale other than exactly "en", each top-level key of the English file
                // that the token lacks is copied in. Only top-level keys are compared, so a key
                // present in both keeps the locale's whole value even if some nested entries are
                // missing. A locale such as "en-US" also takes this path.
                if (CoreManager.Instance.AppSettings.SelectedLocale != "en")
                {
                    string backJson = GetTranslationJson(plugin, module, "en");
                    if (!string.IsNullOrEmpty(backJson))
                    {
                        JObject backJsonObj = JObject.Parse(backJson);
                        foreach (var item in backJsonObj)
                        {
                            JToken subToken = null;
                            try
                            {
                                // If token is null because the locale file exists but is empty,
                                // this indexer and the Add below both throw and are caught, so the
                                // method still returns null.
                                subToken = token[item.Key];
                            }
                            catch (Exception ex)
                            {
                                // A failed lookup goes to D.LogW and is then treated as a missing
                                // key.
                                D.LogW("Exception: Select token {0}",ex);
                            }
                            

                            if (subToken == null)
                            {
                                D.LogW("Translation not found for: " + item.Key);

                                try
                                {
                                    ((JObject) token).Add(item.Key, item.Value);
                                }
                                catch (Exception ex)
                                {
                                    D.LogW("Exception: Token.Add {0}", ex);
                                }
                            }
                        }
                    }
                    else
                    {
                        D.LogW("English Translation json is empty. (" + plugin + ", " + module + ")");
                    }
                }
			}
			catch (Exception ex)
			{
				D.LogW("Failed to get translation token (" + plugin + ", " + module + "): " + ex.Message);
			}

			return token;
		}

        
        /// <summary>
        /// Checks that the file exists again and reads it whole with StreamReader; a file missing
        /// at this point gives an empty string.
        /// </summary>
        private string ReadFromFile(string filePath)
        {
            string jsonString = string.Empty;

            if (FileHelper.FileExists(filePath))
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
