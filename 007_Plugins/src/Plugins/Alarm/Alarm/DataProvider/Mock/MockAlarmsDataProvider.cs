/*
 * Builds a fake alarm list as a JSON string for mock machines. GetData first loads the category
 * lists from the mock settings, or falls back to built-in defaults. It then reads and localizes
 * the templates for each category, and emits one alarm object per template for each location,
 * wrapped as {"items": [...]}. The category arrays are filled by GetCategory during GetData, so
 * they hold values only after that call. The warning-only flag set in the constructor drops the
 * alarm categories and leaves just the warning ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Core.Plugins;
using static VELSANIA.Core.VersionManager;
using Common.Helper;

namespace VELSANIA.Plugins.Alarm.Core.DataProvider.Entity
{
	/// <summary>
	/// Class for Mock Data Provider to get the Alarm status
	/// </summary>
	public class MockAlarmsDataProvider: BaseMockDataProvider
	{
		/// <summary>
		/// Locations to generate alarms for; when null, GetData replaces it with the first known
		/// location.
		/// </summary>
		private string[] mLocationIds;
		/// <summary>
		/// Filled by GetCategory; null until GetData runs.
		/// </summary>
		private string[] mAlarmCategories;
		private string[] mWarningCategories;
		/// <summary>
		/// When true, only warning categories are produced.
		/// </summary>
		private bool mGetWarningOnly = false;

		public MockAlarmsDataProvider(string[] locationIds, bool getWarningOnly = false)
		{
			mLocationIds = locationIds;
			mGetWarningOnly = getWarningOnly;
		}

		public string GetData()
		{
			// LINQ First throws if the helper returns no locations, so an empty location list
			// fails here instead of producing empty output.
			if (mLocationIds == null) {
				LocationDataHelper helper = new LocationDataHelper ();
				var locations = helper.GetFullLocationListWithoutFarm ();
				mLocationIds = new string[]{ locations.First().Guid };
			}

			// Must come before the loops below, which iterate the arrays this fills.
			GetCategory ();

			// Create alarm template by Category
			List<JToken> alarmList = new List<JToken> ();
			if (mGetWarningOnly == false) {
				foreach (var category in mAlarmCategories) {
					var oneCtgList = GetDataByCategory (category, "Alarm");
					if (oneCtgList != null)
						alarmList.AddRange (oneCtgList);
				}
			}

			// Warning templates are always included, whatever the flag.
			foreach (var category in mWarningCategories) {
				var oneCtgList = GetDataByCategory (category, "Warning");
				if (oneCtgList != null)
					alarmList.AddRange (oneCtgList);
			}

			// Create alarms for each location
			var result = new JArray ();

			// Every alarm shares one generation time, the last login time or now when no login is
			// recorded.
			var lastDate = CoreManager.Instance.Machine.LastLoginDateTime;

			if (lastDate == DateTimeOffset.MinValue)
				lastDate = DateTimeOffset.Now;

			string lastTimeStr = DateTimeHelper.ParseToWebAccessFormat(lastDate);

			// The index runs across all locations, so ids stay unique; for example, 2 locations
			// with 3 templates give ids "0" to "5".
			int index = 0;
			foreach (var locationId in mLocationIds) {
				// The same template objects are reused for each location; GenerateAlarmToken
				// builds a new object each time, so the outputs do not share state.
				foreach (var template in alarmList) {
					var alarmToken = GenerateAlarmToken (template, index, locationId, lastTimeStr);
					result.Add (alarmToken);
					index++;
				}
			}

			var fullResult = new JObject ();
			fullResult.Add ("items", result);

			return fullResult.ToString ();
		}

		/// <summary>
		/// Get Category list from Mock Data Config file for Localailzation and Static Value
		/// </summary>
		private void GetCategory()
		{
			// Read Category Setting category list
			var reader = new MockDataJsonReader();
			// Defaults apply only when the whole settings token is missing.
			var settingsToken = reader.GetSettingsToken ("Plugins/Alarm", "settings");
			if (settingsToken == null) {
				global::Common.Util.D.LogW ("Failed to get settings token: settings");
				mAlarmCategories = GetDefaultAlarmCategories ();
				mWarningCategories = GetDefaultWarningCategories ();
				return;
			}

			List<string> aCatList = new List<string> ();

			// If settings exist but have no "alarm" array, the list stays empty and no alarm
			// categories are produced; there is no fallback to the defaults.
			var jArray = settingsToken.SelectToken ("alarm") as JArray;
			if (jArray != null) {
				foreach (var category in jArray) {
					aCatList.Add (category.ToString());
				}
			}

			mAlarmCategories = aCatList.ToArray ();

			List<string> wCatList = new List<string> ();

			jArray = settingsToken.SelectToken ("warning") as JArray;
			if (jArray != null) {
				foreach (var category in jArray) {
					wCatList.Add (category.ToString());
				}
			}

			mWarningCategories = wCatList.ToArray ();
		}

		private string[] GetDefaultAlarmCategories()
		{
			// For the product type compared here, the last alarm category is "Callmatic" instead
			// of "KIK".
			if (AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.Sohvi)
				return new [] {"System", "Climate", "Production", "Managementprogram", "AirClean", "Callmatic"};
			else
				return new [] {"System", "Climate", "Production", "Managementprogram", "AirClean", "KIK"};
		}

		private string[] GetDefaultWarningCategories()
		{
			// For that same product type, there is no "KIK" warning category, leaving five entries
			// instead of six.
			if (AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.Sohvi)
				return new [] {"System", "Climate", "Production", "Managementprogram", "AirClean"};
			else
				return new [] {"System", "Climate", "Production", "Managementprogram", "AirClean", "KIK"};
		}

		/// <summary>
		/// Get Alarm Template Token from Mock Data Config for localization and static value
		/// </summary>
		/// <param name="category">Category.</param>
		private List<JToken> GetDataByCategory(string category, string type)
		{
			// Read localized data
			var reader = new MockDataJsonReader();

			// Lookups use the lowercased category, while the emitted "category" and icon name keep
			// the original case.
			var translationMap = GetTranslationsMap ("Plugins/Alarm", category.ToLower());
			// Each early return yields null, and GetData then skips this category without failing.
			if (translationMap == null) {
				global::Common.Util.D.LogW ("Failed to get translations map: " + category.ToLower());
				return null;
			}

			var staticValueToken = reader.GetStaticValuesToken ("Plugins/Alarm", category.ToLower());
			if (staticValueToken == null) {
				global::Common.Util.D.LogW ("Failed to get static values token: " + category.ToLower());
				return null;
			}

			var alarmListToken = staticValueToken.SelectToken ("items");
			if (alarmListToken == null) {
				global::Common.Util.D.LogW ("Failed to get static values items token: " + category.ToLower());
				return null;
			}

			string localizedCategory = string.Empty;
			translationMap.TryGetValue ("category", out localizedCategory);

			var result = new List<JToken> ();

			foreach (JToken template in alarmListToken) {
				// Templates without a "code" read as -1 and are skipped.
				int code = template.GetTokenInt ("code", -1);
				if (code == -1)
					continue;
				
				string localizedDisplayName = string.Empty;
				string localizedDescription = string.Empty;
				// Keys combine code and field; code 12 looks up "12@displayname" and
				// "12@description".
				translationMap.TryGetValue (string.Format("{0}@displayname", code), out localizedDisplayName);
				// JObject.Add throws if the template already has one of the properties added
				// below, for example a static item that defines its own "category".
				translationMap.TryGetValue (string.Format("{0}@description", code), out localizedDescription);

				(template as JObject).Add ("category", category);
				(template as JObject).Add ("icon", string.Format("icons2/Category_{0}", category));

				(template as JObject).Add ("displaycategory", localizedCategory);
				(template as JObject).Add ("displayname", localizedDisplayName);
				(template as JObject).Add ("description", localizedDescription);
				(template as JObject).Add ("type", type);

				// The template itself is added after the changes above, not a copy of it.
				result.Add (template);
			}

			return result;
		}

		/// <summary>
		/// Generate Alarm Token by template, index, locationId and time
		/// </summary>
		/// <returns>The alarm token.</returns>
		/// <param name="templateToken">Template token.</param>
		/// <param name="index">Index.</param>
		/// <param name="locationId">Location identifier.</param>
		private JToken GenerateAlarmToken(JToken templateToken, int index, string locationId, string generationTime)
		{
			// A "location" in the template overrides the one passed in, pinning that template's
			// copies to one location for every location loop.
			locationId = templateToken.GetTokenString ("location", locationId);
			int code = templateToken.GetTokenInt ("code");
			string name = templateToken.GetTokenString ("name");
			int group = templateToken.GetTokenInt ("group");
			bool isceased = templateToken.GetTokenBool ("isceased");
			bool isacknowledged = templateToken.GetTokenBool ("isacknowledged");
			string reason = templateToken.GetTokenString ("reason");
			string solution = templateToken.GetTokenString ("solution");
			string acknowledgedby = templateToken.GetTokenString ("acknowledgedby");
			bool canacknowledge = templateToken.GetTokenBool ("canacknowledge");
			bool acknowledgePincodeRequired = templateToken.GetTokenBool ("acknowledgepincoderequired");

			string category = templateToken.GetTokenString ("category");
			string icon = templateToken.GetTokenString ("icon");
			string displayCategory = templateToken.GetTokenString ("displaycategory");
			string displayName = templateToken.GetTokenString ("displayname");
			string description = templateToken.GetTokenString ("description");
			string type = templateToken.GetTokenString ("type");

			var result = new JObject ();
			// The id is the running index from GetData, as a string.
			result.Add ("id", index.ToString());
			result.Add ("origin", locationId);
			result.Add ("name", name);
			result.Add ("displayname", displayName);
			result.Add ("description", description);
			// "origin" holds the bare id, while "location" holds it as a path; for example, id
			// "abc" gives "/wa/2/locations/abc".
			result.Add ("location", string.Format("/wa/2/locations/{0}", locationId));
			result.Add ("category", category);
			result.Add ("icon", icon);
			result.Add ("displaycategory", displayCategory);
			result.Add ("group", group);
			result.Add ("code", code);
			result.Add ("generationtime", generationTime);
			result.Add ("isceased", isceased);
			result.Add ("isacknowledged", isacknowledged);
			result.Add ("reason", reason);
			result.Add ("solution", solution);
			result.Add ("type", type);
			result.Add ("acknowledgedby", acknowledgedby);
			result.Add ("canacknowledge", canacknowledge);
			result.Add ("acknowledgepincoderequired", acknowledgePincodeRequired);

			return result;
		}
	}
}
