/*
 * Actions a change log summary screen offers: selecting and reordering key values, refreshing,
 * choosing filter columns and removal.
 */
namespace VELSANIA.UI.Main.ChangeLog.Summary
{
    public interface IChangeLogSummaryFragment
    {
        void ShowSelectKeyValues();
        void ShowReorderKeyValues();
        void RefreshData();
        void ShowFilterColumnSelection();
        void Remove();
    }
}
