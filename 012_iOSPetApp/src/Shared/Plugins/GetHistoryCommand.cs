using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
using VELSANIA.Plugins.History.Core.Model;
using VELSANIA.Plugins.History.Core.Parser;

namespace VELSANIA.Plugins.History.Core.Controller
{
	/// <summary>
	/// Gets the history samples of one key value over the param's range; they replace the cached ones.
	/// </summary>
	public class GetHistoryCommand : APICommand
	{
		public const string CommandName = "GetHistoryCommand";

		private HistoryDataParam mHistoryDataParam;
		private int mSamples;

		public GetHistoryCommand(HistoryDataParam dataParam, int samples)
		{
			APIName = "GetHistory";
			mHistoryDataParam = dataParam;
			mSamples = samples;
		}

		protected override object APICall()
		{
			// Without a guid from the caller, take the key value's that GetHistoryByKeyValueCommand has just saved
			string guid = mHistoryDataParam.Guid;
			if (string.IsNullOrEmpty(guid))
			{
				var keyValue = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<HistoryKeyValuesCacheTable>()
					.FirstOrDefault(k => k.KeyInfoCategory == mHistoryDataParam.KeyInfoCategory &&
										 k.KeyInfoName == mHistoryDataParam.KeyInfoName &&
										 k.LocationId == mHistoryDataParam.LocationId);
				guid = keyValue != null ? keyValue.Guid : null;
			}

			return LocationsKvEntity.Instance
				.GetKeyValueHistory(guid,
									mHistoryDataParam.KeyInfoCategory,
									mHistoryDataParam.KeyInfoName,
									mHistoryDataParam.LocationId,
									mHistoryDataParam.HistoryStart,
									mHistoryDataParam.HistoryEnd,
									mSamples,
									this,
									HandleOnCompleted);
		}

		protected override void ParseResult()
		{
			List<HistoryCacheTable> history = HistoryDataParser.Instance.ParseHistory(Result.Value);

			CoreManager.Instance.ServerDb.DbAccess.ClearTable<HistoryCacheTable>();
			CoreManager.Instance.ServerDb.DbAccess.SaveItems<HistoryCacheTable>(history, true);
		}
	}
}
