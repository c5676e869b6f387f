namespace VELSANIA.Plugins.History.Core.Controller
{
	public enum HistoryMode
	{
		Batch = 0,
		Date = 1
	}
}
