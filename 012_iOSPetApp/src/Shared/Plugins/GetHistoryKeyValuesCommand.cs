using System.Linq;
using VELSANIA.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.History.Core.Model;

namespace VELSANIA.Plugins.History.Core.Controller
{
	/// <summary>
	/// Gets the key values of the selected history key infos in all locations (saved as GetHistoryByKeyValueCommand saves them).
	/// </summary>
	public class GetHistoryKeyValuesCommand : GetHistoryByKeyValueCommand
	{
		public new const string CommandName = "GetHistoryKeyValuesCommand";

		public GetHistoryKeyValuesCommand()
			: base(new HistoryDataParam())
		{
			APIName = "GetHistoryKeyValues";
		}

		protected override object APICall()
		{
			var keyInfos = CoreManager.Instance.ServerDb.DbAccess.GetView<LocalKeyInfosView>(typeof(HistoryKeyInfosTable).Name).ToList();

			return LocationsKvEntity.Instance
				.GetKeyvalues(keyInfos.Select(k => k.Category).Distinct().ToArray(),
									keyInfos.Select(k => k.Name).Distinct().ToArray(),
									null,
									this,
									HandleOnCompleted);
		}
	}
}
