/*
 * Summary right-menu row kinds: Header is 0, MenuToggleRow is 1.
 */
namespace VELSANIA.Plugins.Climate.UI
{
	public enum ClimateSummaryRightMenuViewType: int
	{
		Header,
		MenuToggleRow,
	}
}
