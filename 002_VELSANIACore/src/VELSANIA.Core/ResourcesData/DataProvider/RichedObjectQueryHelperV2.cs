using System;
using Common.Helper;
using VELSANIA.Core.DataProvider.Entity;

namespace VELSANIA.Core.ResourcesData.DataProvider
{
	/// <summary>
	/// This is a helper to build query on RichedObject Entity, version 2.0
	/// </summary>
	public class RichedObjectQueryHelperV2
	{
		/// <summary>
		/// URI of the 'Objects'
		/// </summary>
		/// <value>The URI.</value>
		public string ObjRequestUri {
			get; set;
		}

		/// <summary>
		/// URI of the 'KeyInfos'
		/// </summary>
		/// <value>URI of the KeyInfos</value>
		public string KeyInfosRequestUri {
			get; set;
		}

		/// <summary>
		/// URI of the 'KeyValues'
		/// </summary>
		/// <value>URI of the KeyValues</value>
		public string KeyValuesRequestUri {
			get; set;
		}

		/// <summary>
		/// Get URI of the 'Objects' request
		/// </summary>
		/// <param name="origin">Origin type.</param>
		/// <param name="categories">Categories.</param>
		/// <param name="names">Names.</param>
		/// <param name="locations">Locations.</param>
		/// <param name="ids">Ids.</param>
		/// <param name="lastProcessTime">Last process time.</param>
		public string GetObjectsQuery(string origin, string[] categories, string[] names, string[] locations, string[] ids, DateTimeOffset lastProcessTime)
		{
			// Builds from ObjRequestUri. Concatenating a null string in C# gives "", so a null URI
			// leaves only the query part.
			return GetObjectsQuery(ObjRequestUri, origin, categories, names, locations, ids, lastProcessTime);
		}

		/// <summary>
		/// Get URI of the 'KeyInfos' request
		/// </summary>
		/// <param name="categories">Categories.</param>
		/// <param name="names">Names.</param>
		public string GetKeyInfosQuery(string[] categories, string[] names)
		{
			return GetKeyInfosQuery(KeyInfosRequestUri, categories, names);
		}

		/// <summary>
		/// Get URI of the 'KeyValues' request
		/// </summary>
		/// <param name="categories">Categories.</param>
		/// <param name="names">Names.</param>
		/// <param name="locations">Locations.</param>
		public string GetKeyValuesQuery(string[] categories, string[] names, string[] locations)
		{
			return GetKeyValuesQuery(KeyValuesRequestUri, categories, names, locations);
		}


		/// <summary>
		/// Get Query for RichedObject Query
		/// </summary>
		/// <returns>The objects query.</returns>
		/// <param name="origin">Origin type.</param>
		/// <param name="categories">Categories.</param>
		/// <param name="names">Names.</param>
		/// <param name="locations">Locations.</param>
		/// <param name="ids">Ids.</param>
		/// <param name="lastProcessTime">Last process time.</param>
		public string GetObjectsQuery(string requestUri, string origin, string[] categories, string[] names, string[] locations, string[] ids, DateTimeOffset lastProcessTime)
		{
			// The same `first` is passed by ref to every MakeQuery call, so the separator state
			// carries from one parameter to the next. The calls must therefore stay in sequence on
			// one variable.
			var first = "?";
			var result = requestUri;

			result += QueryHelper.MakeQuery(ref first, "origin", origin);
			// Array parameters are joined with "," into a single query value.
			result += QueryHelper.MakeQuery(ref first, "category", categories ,",");
			result += QueryHelper.MakeQuery(ref first, "name", names ,",");
			result += QueryHelper.MakeQuery(ref first, "location", locations, ",");
			result += QueryHelper.MakeQuery(ref first, "id", ids, ",");
			// DateTimeOffset.MinValue means "no process time", and the parameter is then left out
			// entirely. The formatted time is passed through Uri.EscapeDataString, so any '+' or
			// ':' becomes %2B or %3A.
			if (lastProcessTime != DateTimeOffset.MinValue)
			{
				result += QueryHelper.MakeQuery(ref first, "processtime", Uri.EscapeDataString(DateTimeHelper.ParseToWebAccessFormat(lastProcessTime)));
			}

			return result;
		}

		/// <summary>
		/// Get the query for RichedObject KeyInfo Request Query
		/// </summary>
		/// <returns>The key infos query.</returns>
		/// <param name="categories">Categories.</param>
		/// <param name="names">Names.</param>
		public string GetKeyInfosQuery(string requestUri, string[] categories, string[] names)
		{
			// KeyInfos take only category and name; there is no location, origin or time filter.
			var first = "?";
			var result = requestUri;

			result += QueryHelper.MakeQuery(ref first, "category", categories ,",");
			result += QueryHelper.MakeQuery(ref first, "name", names ,",");

			return result;
		}


		/// <summary>
		/// Get query for RichedObject KeyValue Request Query
		/// </summary>
		/// <returns>The key values query.</returns>
		/// <param name="categories">Categories.</param>
		/// <param name="names">Names.</param>
		/// <param name="locations">Locations.</param>
		public string GetKeyValuesQuery(string requestUri, string[] categories, string[] names, string[] locations)
		{
			// KeyValues add location to category and name, but there is no origin, id or process
			// time.
			var first = "?";
			var result = requestUri;

			result += QueryHelper.MakeQuery(ref first, "category", categories ,",");
			result += QueryHelper.MakeQuery(ref first, "name", names ,",");
			result += QueryHelper.MakeQuery(ref first, "location", locations, ",");


			return result;
		}
	}
}
