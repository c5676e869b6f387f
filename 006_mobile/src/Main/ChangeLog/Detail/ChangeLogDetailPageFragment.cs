/*
 * View types for the change log detail list, plus contracts for a detail page held in a pager and
 * for a listener told when a page's loading state or scroll position changes.
 */
using VELSANIA.UI.RichObject;
using VELSANIA.Core.Main.ChangeLog;

namespace VELSANIA.UI.Main.ChangeLog.Detail
{
    public enum ChangeLogDetailPageViewType
    {
        Header = 0,
        Row = 1
    }
    public interface IChangeLogDetailPage : IPageableFragment
    {
        int ObjectId { get; set; }
        MasterChangesTable Obj { get; set; }
        void ShowEditScreen();
    }

    public interface IChangeLogDetailPageFragmentListener
    {
        void DataLoadingChanged(BaseChangeLogDetailPageFragment fragment);
        void PageScrollPositionChanged(int listTop, int listIndex);
    }
}
