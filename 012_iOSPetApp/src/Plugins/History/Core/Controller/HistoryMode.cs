namespace VELSANIA.Plugins.History.Core.Controller
{
	public enum HistoryMode
	{
		Batch = 0,
		Date = 1,

		// The names the History UI (013) stores in HistorySetting.HistoryMode (its interval tabs)
		CurrentBatch = Batch,
		Interval = Date
	}
}
