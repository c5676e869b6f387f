using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.UI.Main.ChangeLog.Detail;

namespace VELSANIA.UI.Main.ChangeLog
{
    /// <summary>
    /// Optional parameter defaults are bound at the call site, so changing canUpdate's default
    /// takes effect only after callers are recompiled.
    /// </summary>
    public interface IUISyncChangesPlugin
    {
        /// <summary>
        /// GetChangeLogDetailPage by change log info, position, isCurrentPage, canUpdate. the property will be store in background changelog detail page.
        /// </summary>
        /// <param name="changesInfo"></param>
        /// <param name="position"></param>
        /// <param name="isCurrentPage"></param>
        /// <param name="canUpdate"></param>
        /// <returns></returns>
        BaseChangeLogDetailPageFragment GetChangeLogDetailPage(MasterChangesTable changesInfo, int position, bool isCurrentPage, bool canUpdate = true);
    }
}
