/*
 * Right-menu row kinds; each PM25 name shares the integer value of a menu row kind.
 */
namespace VELSANIA.Plugins.Climate.UI
{
	public enum ClimateDetailRightMenuViewType: int
	{
		Header,
		MenuRow,
		MenuToggleRow,
		MenuLocationRow,
		PM25SwitchLotItem = MenuToggleRow,
		PM25NormalLotItem = MenuRow,
		PM25LocationLotItem = MenuLocationRow,
	}
}
