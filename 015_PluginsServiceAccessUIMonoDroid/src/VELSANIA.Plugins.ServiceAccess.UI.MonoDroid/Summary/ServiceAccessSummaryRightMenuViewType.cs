namespace VELSANIA.Plugins.ServiceAccess.UI
{
    public enum ServiceAccessSummaryRightMenuViewType : int
    {
        Header,
        MenuRow,
    }
}
