/*
 * Keys for the setting rows, one per HistorySetting property, with matching names.
 */
namespace VELSANIA.Plugins.History.Core.Controller
{
	public enum HistorySettingType
	{
		HistoryMode = 0,
		HistoryType = 1,
		BatchDaysBack = 2,
		BatchDayNumber = 3,
		DateCustomFrom = 4,
		DateCustomTo = 5,
		ShowPen = 6
	}
}
