namespace VELSANIA.Plugins.Climate.UI
{
	public enum ClimateDetailRightMenuViewType: int
	{
		Header,
		MenuRow,
		MenuToggleRow,
		MenuLocationRow,
	}
}
