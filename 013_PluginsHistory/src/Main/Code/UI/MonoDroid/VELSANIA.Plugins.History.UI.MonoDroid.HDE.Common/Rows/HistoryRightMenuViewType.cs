namespace VELSANIA.Plugins.History.UI
{
	public enum HistoryRightMenuViewType
	{
		Header,
		MenuRow,
		MenuToggleRow,
		MenuLocationRow,

		// The names the History right menu uses
		HistoryRightMenuNonSelectedHeader = Header,
		/// <summary>
		/// Aliases share values, so never case both names in one switch.
		/// </summary>
		RightMenuRow = MenuRow,
		RightMenuRowToggle = MenuToggleRow,
		RightMenuLocationRowToggle = MenuLocationRow
	}
}
