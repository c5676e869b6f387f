/*
 * Splits a path string into a leading numeric path and an optional language, keeping default
 * country, language and unit system otherwise.
 */
using System.Text.RegularExpressions;
using Newtonsoft.Json.Converters;

namespace VELSANIA.Core.DataProvider
{
	public class Filter
	{

		public Filter()
		{
			Path = string.Empty;
			Country = "US";
			Language = "en";
			UnitSystem = "Metric";
		}

		#region Public Property

		public string Country { get; set; }

		public string Language { get; set; }

		public string UnitSystem { get; set; }

		public string Path { get; set; }

		#endregion

		public Filter(string path)
			: this()
		{
			// Example: "12/34:(fr)" gives Path "12/34"; a path without leading digits gives an
			// empty Path.
			Match match = Regex.Match(path, @"^\d+(/\d+)*");
			Path = match.Value;
			match = new Regex("\\[.*\\]").Match(path);
			match = new Regex(":\\(.*\\)").Match(path);

			string language = string.Empty;
			if (match.Value.Length > 0)
			{
				language = match.Value;
			}

			match = new Regex(":\\(.*\\)").Match(path);

			if (language != string.Empty)
			{
				// Strips the leading ":(" and the trailing ")", so ":(fr)" becomes "fr". The
				// greedy pattern runs to the last ")" in the string.
				language = language.Substring(2);
				language = language.Substring(0, language.Length - 1);
				Language = language;
			}
		}
	}
}
