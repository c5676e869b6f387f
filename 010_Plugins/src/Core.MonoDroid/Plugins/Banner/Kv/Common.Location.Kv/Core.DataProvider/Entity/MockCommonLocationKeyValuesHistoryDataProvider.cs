/*
 * Builds a mock key-value history response as a JSON string. GetData looks up template entries in
 * the static mock data under the History folder, first by location and category and then by
 * category alone. It picks the first template whose keyinfo middle segment equals the requested
 * name and hands it to GenerateKeyValue. That method fills the identity fields from the
 * constructor values and, unless the template is flagged empty, fills paired value and timestamp
 * arrays with the generator chosen by the template's mode. Any failure sets ResultState to
 * LOADED_FAILED and returns an error JSON instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Data;
using Common.Helper;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.DataProvider.Mock;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.ResourcesData.Parser.V2;

namespace VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity
{
	public class MockCommonLocationKeyValuesHistoryDataProvider : BaseMockDataProvider
	{
		/// <summary>
		/// Category and name form the "category/name" ID and keyinfo of the result, and the name is
		/// matched against the template keyinfo.
		/// </summary>
		private string mCategory;
		private string mName;

		/// <summary>
		/// Location sets the first lookup path, the origin field and the related-to path.
		/// </summary>
		private string mLocation;
		/// <summary>
		/// Time window and sample count for the synthetic modes: the first timestamp is start and,
		/// with two or more samples, the last one is end.
		/// </summary>
		private DateTime mStart;
		private DateTime mEnd;
		private int mSamples;

		public MockCommonLocationKeyValuesHistoryDataProvider(string category, string name, string location, DateTime start, DateTime end, int samples)
		{
			mCategory = category;
			mName = name;

			mLocation = location;
			mStart = start;
			mEnd = end;
			mSamples = samples;
		}

		public string GetData()
		{
			List<JToken> tokens = new List<JToken>();
			// Try given location and category
			var locationCatTokens = GetDataByCategory(mCategory, mLocation);

			// If nothing found, try category ignoring locations
			if (locationCatTokens == null)
				locationCatTokens = GetDataByCategory(mCategory, string.Empty);

			// If category was found add it to all found categories
			if (locationCatTokens != null)
				tokens.AddRange(locationCatTokens);

			JToken keyvalueToken = null;

			// Only the first matching template is used, and later templates with the same name are
			// ignored.
			foreach (JToken token in tokens)
			{
				string keyInfo = token.GetTokenString(KeyValueJson.KEYINFO, "");
				string[] parts = keyInfo.Split('/');

				// If the keyinfo token doesn't contain / or the name part is empty we cannot compare so we skip it
				if (parts.Length > 1 && !string.IsNullOrEmpty(parts[1]))
				{
					// The part just after the first / is the name
					// E.G BarnTemperature/barn2/sensor5
					// part[0] = BarnTemperature
					// part[1] = barn2
					string sensor = parts[1];

					// Compare sensor name to middle keyinfo part
					if (mName == sensor)
					{
						keyvalueToken = token;
						break;
					}
				}
			}

			// Reached when no template matched, including when both lookups returned null.
			if (keyvalueToken == null)
			{
				ResultState = ResultState.LOADED_FAILED;
				D.LogW("Failed to get template keyvalue: history");
				return GetErrorLoadJson(12303);
			}
		
			JToken result = GenerateKeyValue(keyvalueToken);

			if (result == null)
			{
				ResultState = ResultState.LOADED_FAILED;
				D.LogW("Failed to generate keyvalue: history");
				return GetErrorLoadJson(12303);
			}
		
			return result.ToString();
		}

		/// <summary>
		/// Returns every child of the KeyValueJson.ROOT token, or null when the file or that token
		/// is missing. Only the category is lowercased, so location "barn2" with category
		/// "BroilerProdCategory" gives the path "barn2/broilerprodcategory".
		/// </summary>
		private List<JToken> GetDataByCategory(string category, string location)
		{
			// If location is not set do not include it in path
			string path = string.IsNullOrEmpty(location) ? category.ToLower() : string.Format("{0}/{1}", location, category.ToLower());

			MockDataJsonReader mock = new MockDataJsonReader();

			var root = mock.GetStaticValuesToken("Plugins/Common.Locations/History", path);
			if (root == null)
			{
				D.LogW("Failed to get static values token: " + category.ToLower());
				return null;
			}

			JToken items = root.SelectToken(KeyValueJson.ROOT);
			if (items == null)
			{
				D.LogW("Failed to get static values items token: " + category.ToLower());
				return null;
			}

			// An items token that exists but is empty gives an empty list rather than null, so
			// GetData does not fall back to the category-only lookup.
			List<JToken> tokens = new List<JToken>();

			foreach (var token in items)
			{
				tokens.Add(token);
			}

			return tokens;
		}

		/// <summary>
		/// Any exception while reading the template or generating samples is logged and gives a
		/// null return, which GetData reports as a load failure.
		/// </summary>
		JToken GenerateKeyValue(JToken templateToken)
		{
			try
			{
				string precision = templateToken.GetTokenString(KeyValueJson.HISTORY_PRECISION, "");
				string unit = templateToken.GetTokenString(KeyValueJson.HISTORY_UNIT, "");
				bool isEmpty = templateToken.GetTokenBool("is_empty", false);
				int mode = templateToken.GetTokenInt("mode", 0);
				double min = templateToken.GetTokenFloat("min", 0);
				double max = templateToken.GetTokenFloat("max", 0);
				string value = templateToken.GetTokenString("value", "");
				string refFile = templateToken.GetTokenString("ref_file", "");
				float unitFactor = templateToken.GetTokenFloat("unitfactor", 0);

				JObject jObj = new JObject();

				jObj.Add(KeyValueJson.ID, string.Format("{0}/{1}", mCategory, mName));
				jObj.Add(KeyValueJson.ORIGIN, mLocation);
				jObj.Add(KeyValueJson.RELATED_TO, string.Format("/wa/2/locations/{0}", mLocation));
				jObj.Add(KeyValueJson.KEYINFO, string.Format("{0}/{1}", mCategory, mName));

				AddToJobjectIfNotEmpty(jObj, KeyValueJson.HISTORY_UNIT, unit);
				AddToJobjectIfNotEmpty(jObj, KeyValueJson.HISTORY_PRECISION, precision);

				if (isEmpty)
				{
					jObj.Add(KeyValueJson.HISTORY_VALUES, new JArray());
					jObj.Add(KeyValueJson.HISTORY_TIMESTAMPS, new JArray());
				}
				else
				{
					// A precision that is missing or not an integer becomes 0, so samples are
					// rounded to whole numbers. A negative value makes Math.Round throw, and the
					// catch below turns that into a null result.
					int parsedPrecision = 0;
					int.TryParse(precision, out parsedPrecision);

					// Mode 0 and any unknown mode both produce random samples.
					switch (mode)
					{
						case 1: // linear increase
							GenerateLinearIncreaseSamples(jObj, min, max, parsedPrecision, mStart, mEnd, mSamples);
							break;
						case 2: // linear decrease
							GenerateLinearDecreaseSamples(jObj, min, max, parsedPrecision, mStart, mEnd, mSamples);
							break;
						case 3: // static
							GenerateStatic(jObj, value, mStart, mEnd, mSamples);
							break;
						case 4: // file based
							GenerateFromJson(jObj, refFile, mStart, mEnd, mSamples, unitFactor);
							break;
						case 0: // random
						default:
							GenerateRandomSamples(jObj, min, max, parsedPrecision, mStart, mEnd, mSamples);
							break;
					}
				}

				return jObj;
			}
			catch (Exception e)
			{
				D.LogW("Failed to generate keyvalue: " + e);
			}

			return null;
		}

		/// <summary>
		/// Scales a uniform draw in [0, 1) into [min, max). With min 10, max 20 and a draw of 0.25,
		/// the result is 12.5.
		/// </summary>
		private double NextDouble(Random rng, double min, double max)
		{
			return min + (rng.NextDouble() * (max - min));
		}

		/// <summary>
		/// Repeats one value for every sample. The text "null" becomes a JSON null, and any other
		/// text is stored as a string, not a number.
		/// </summary>
		private void GenerateStatic(JObject jObj, string value, DateTime start, DateTime end, int samples)
		{
			TimeSpan span = end - start;
			// With a 4 hour span and 4 samples, the step is 1 hour, so the times are start,
			// start+1h, start+2h and end. The linear and random generators use the same timing
			// rule.
			double msPerSample = span.TotalMilliseconds / samples;

			DateTime tmpTime = start;
			JArray samplesArray = new JArray();
			JArray timesArray = new JArray();

			for (int i = 0; i < samples; i++)
			{
				if (i == 0)
					tmpTime = start;
				else if (i == (samples - 1))
					tmpTime = end;
				else
					tmpTime = tmpTime.AddMilliseconds(msPerSample);

				if (value == "null")
					samplesArray.Add(null);
				else
					samplesArray.Add(value);

				timesArray.Add(DateTimeHelper.ParseToWebAccessFormat(tmpTime));
			}

			jObj.Add(KeyValueJson.HISTORY_VALUES, samplesArray);
			jObj.Add(KeyValueJson.HISTORY_TIMESTAMPS, timesArray);
		}

		private void GenerateLinearIncreaseSamples(JObject jObj, double min, double max, int precision, DateTime start, DateTime end, int samples)
		{
			TimeSpan span = end - start;
			double msPerSample = span.TotalMilliseconds / samples;
			double range = max - min;
			// The range is divided by samples rather than samples minus one, and the last sample
			// is set to max. With min 0, max 10 and 5 samples, the step is 2 and the values are 0,
			// 2, 4, 6, 10.
			double stepValue = range / samples;

			double tmpSample = min;
			DateTime tmpTime = start;
			JArray samplesArray = new JArray();
			JArray timesArray = new JArray();

			for (int i = 0; i < samples; i++)
			{
				if (i == 0)
				{
					tmpSample = min;
					tmpTime = start;
				}
				else if (i == (samples - 1))
				{
					tmpSample = max;
					tmpTime = end;
				}
				else
				{
					tmpSample += stepValue;
					tmpTime = tmpTime.AddMilliseconds(msPerSample);
				}

				samplesArray.Add(Math.Round(tmpSample, precision));
				timesArray.Add(DateTimeHelper.ParseToWebAccessFormat(tmpTime));
			}

			jObj.Add(KeyValueJson.HISTORY_VALUES, samplesArray);
			jObj.Add(KeyValueJson.HISTORY_TIMESTAMPS, timesArray);
		}

		/// <summary>
		/// Steps down from max in the same way. With min 0, max 10 and 5 samples, the values are
		/// 10, 8, 6, 4, 0.
		/// </summary>
		private void GenerateLinearDecreaseSamples(JObject jObj, double min, double max, int precision, DateTime start, DateTime end, int samples)
		{
			TimeSpan span = end - start;
			double msPerSample = span.TotalMilliseconds / samples;
			double range = max - min;
			double stepValue = range / samples;

			double tmpSample = max;
			DateTime tmpTime = start;
			JArray samplesArray = new JArray();
			JArray timesArray = new JArray();

			for (int i = 0; i < samples; i++)
			{
				if (i == 0)
				{
					tmpSample = max;
					tmpTime = start;
				}
				else if (i == (samples - 1))
				{
					tmpSample = min;
					tmpTime = end;
				}
				else
				{
					tmpSample -= stepValue;
					tmpTime = tmpTime.AddMilliseconds(msPerSample);
				}

				samplesArray.Add(Math.Round(tmpSample, precision));
				timesArray.Add(DateTimeHelper.ParseToWebAccessFormat(tmpTime));
			}

			jObj.Add(KeyValueJson.HISTORY_VALUES, samplesArray);
			jObj.Add(KeyValueJson.HISTORY_TIMESTAMPS, timesArray);
		}

		private void GenerateRandomSamples(JObject jObj, double min, double max, int precision, DateTime start, DateTime end, int samples)
		{
			// A new Random is created on each call, and each draw is rounded to the precision.
			Random rng = new Random();
			TimeSpan span = end - start;
			double msPerSample = span.TotalMilliseconds / samples;

			DateTime tmpTime = start;
			JArray samplesArray = new JArray();
			JArray timesArray = new JArray();

			for (int i = 0; i < samples; i++)
			{
				if (i == 0)
					tmpTime = start;
				else if (i == (samples - 1))
					tmpTime = end;
				else
					tmpTime = tmpTime.AddMilliseconds(msPerSample);

				samplesArray.Add(Math.Round(NextDouble(rng, min, max), precision));
				timesArray.Add(DateTimeHelper.ParseToWebAccessFormat(tmpTime));
			}

			jObj.Add(KeyValueJson.HISTORY_VALUES, samplesArray);
			jObj.Add(KeyValueJson.HISTORY_TIMESTAMPS, timesArray);
		}

		/// <summary>
		/// Replays recorded data from a reference file. The data is shifted so its last timestamp
		/// lands on the current local time, and only points inside [start, end] are kept. If the
		/// file or either array is missing, it returns without adding the values and timestamps
		/// keys to jObj.
		/// </summary>
		private void GenerateFromJson(JObject jObj, string refFile, DateTime start, DateTime end, int samples, float unitFactor)
		{
			MockDataJsonReader mock = new MockDataJsonReader();

			var root = mock.GetStaticValuesToken("Plugins/Common.Locations/History", refFile);
			if (root == null)
			{
				D.LogW("Failed to read history reference file: " + refFile);
				return;
			}

			JArray values = root.SelectToken("Values") as JArray;
			if (values == null)
			{
				D.LogW("Failed to get static values items token: " + refFile);
				return;
			}

			JArray timestamps = root.SelectToken("TimeStamps") as JArray;
			if (timestamps == null)
			{
				D.LogW("Failed to get static timestamp items token: " + refFile);
				return;
			}

			JArray jArrayValues = new JArray();
			JArray jArrayTimes = new JArray();

			// Parse DateTimes from JArray
			List<DateTime> timestampDates = timestamps.Select(j => DateTime.Parse(j.ToString())).ToList();
			// Values are paired with timestamps by index, so Values needs at least as many entries
			// as TimeStamps.
			List<JToken> timestampValues = values.ToList<JToken>();

			// Find the offset of our data and the current date
			TimeSpan dateOffset = DateTime.Now - timestampDates.Last();

			// If the last recorded time was two days ago, every timestamp moves forward two days
			// before the window check.
			for (int i = 0; i < timestampDates.Count; i ++)
			{
				// Add offset to all our dates so it makes sense
				timestampDates[i] += dateOffset;

				if(timestampDates[i] >= start && timestampDates[i] <= end)
				{
					jArrayTimes.Add(timestampDates[i]);

					// A factor of 0 leaves values as they are. Otherwise each kept value is parsed
					// as a float and divided, so 10 with factor 2 becomes 5, and text that cannot
					// be parsed becomes 0.
					if(unitFactor != 0)
					{
						// Our json data is in metric so we need to transform it.
						float val = 0;
						float.TryParse(timestampValues[i].ToString(), out val);
						timestampValues[i] = val / unitFactor;
					}

					jArrayValues.Add(timestampValues[i]);
				}
			}

			jObj.Add(KeyValueJson.HISTORY_VALUES, jArrayValues);
			jObj.Add(KeyValueJson.HISTORY_TIMESTAMPS, jArrayTimes);
		}
	}
}
