namespace VELSANIA.Plugins.History.UI
{
	public enum HistoryRightMenuViewType
	{
		Header,
		MenuRow,
		MenuToggleRow,
		MenuLocationRow
	}
}
