/*
 * Event payload for history callbacks: it carries whether history exists, the graph data, the key
 * values, the mode and the latest batch. Its setters are internal, so only code in this assembly
 * fills it before raising the event.
 */
using VELSANIA.Core;
using VELSANIA.Plugins.History.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.History.Core.Controller
{
	public class HistoryEventArgs : BaseEventArgs
	{
		public HistoryEventArgs(object userState) :
			base(userState)
		{
		}

		public bool HasHistory
		{
			get;
			internal set;
		}

		public GraphData GraphData
		{
			get;
			internal set;
		}

		public HistoryKeyValuesData HistoryKeyValues
		{
			get;
			internal set;
		}

		public HistoryMode HistoryMode
		{
			get;
			internal set;
		}

		public BatchesCacheTable LatestBatch
		{
			get;
			internal set;
		}
	}
}
