/*
 * An API command fetches history key values for one category and location, then refreshes the
 * local cache. APICall builds the key-name list and starts the request, with HandleOnCompleted as
 * the callback. ParseResult then turns Result.Value into cache rows and replaces the cached table.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VELSANIA.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.History.Core.Model;
using VELSANIA.Plugins.History.Core.Parser;
using VELSANIA.Core.DataProvider.Entity;

namespace VELSANIA.Plugins.History.Core.Controller
{
	public class GetHistoryByKeyValueCommand : APICommand
	{
		public const string CommandName = "GetHistoryByKeyValueCommand";

		private HistoryDataParam mHistoryDataParam;

		public GetHistoryByKeyValueCommand(HistoryDataParam dataParam)
		{
			APIName = "GetHistoryByKeyValue";
			mHistoryDataParam = dataParam;
		}

		protected override object APICall()
		{
			string[] keyInfoName = null;
			// With no key name given, every name in the key-info view is requested.
			if (string.IsNullOrEmpty(mHistoryDataParam.KeyInfoName))
			{
				var objList = CoreManager.Instance.ServerDb.DbAccess.GetView<LocalKeyInfosView>(typeof(HistoryKeyInfosTable).Name);
				StringBuilder stringBuilder = new StringBuilder();
				foreach (var objItem in objList)
				{
					if (stringBuilder.Length > 0)
					{
						stringBuilder.Append(' ');
					}	
					
					stringBuilder.Append(objItem.Name);
				}

				// Joining on spaces and splitting again removes duplicates and breaks names that
				// contain spaces. For example, "temp" and "temp humidity" become "temp temp
				// humidity", which gives {"temp", "humidity"}. An empty view yields one empty
				// string.
				keyInfoName = stringBuilder.ToString().Split(' ').Distinct().ToArray();
			}
			else
			{
				keyInfoName = new string[] { mHistoryDataParam.KeyInfoName };
			}

			return LocationsKvEntity.Instance
				.GetKeyvalues(new string[] { mHistoryDataParam.KeyInfoCategory },
									keyInfoName,
									new string[] { mHistoryDataParam.LocationId },
									this,
									HandleOnCompleted);
		}

		protected override void ParseResult()
		{
			List<HistoryKeyValuesCacheTable> historyKeyValues = HistoryDataParser.Instance.ParseKeyValues(Result.Value);

			// The table is cleared before saving, so the cache holds only the latest response.
			CoreManager.Instance.ServerDb.DbAccess.ClearTable<HistoryKeyValuesCacheTable>();
			CoreManager.Instance.ServerDb.DbAccess.SaveItems<HistoryKeyValuesCacheTable>(historyKeyValues, true);
		}
	}
}
