/*
 * Binds the generic summary controller to ChangeLogSummarySelectedMetadatasTable: it reads every
 * change from MasterChangesTable, removes by status through ChangesManager, and keeps the sort key
 * and direction in ServerSettings.
 */
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using System.Collections.Generic;

namespace VELSANIA.Core.Main.ChangeLog.Summary
{
    public class ChangeLogSummaryController : BaseChangeLogSummaryController<ChangeLogSummarySelectedMetadatasTable>
    {
        public ChangeLogSummaryController() : base()
        {
            // Starting from the saved server settings keeps this controller in step with the
            // detail controller, which sorts from ServerSettings directly.
            ChangeLogSummarySortedColumnKey = CoreManager.Instance.ServerSettings.ChangeLogSummarySortedColumnKey;
            ChangeLogSummarySortDirection = CoreManager.Instance.ServerSettings.ChangeLogSummarySortDirection;
        }

        #region Protected Methods
        public override void UpdateChangeLogSortSettings(string sortKey, int sortDirection)
        {
            CoreManager.Instance.ServerSettings.ChangeLogSummarySortedColumnKey = sortKey;
            CoreManager.Instance.ServerSettings.ChangeLogSummarySortDirection = sortDirection;
            // Settings are saved before the properties change, so the stored values and the cached
            // ones end up equal.
            CoreManager.Instance.ServerSettings.Update();
            ChangeLogSummarySortedColumnKey = sortKey;
            ChangeLogSummarySortDirection = sortDirection;
        }

        protected override List<MasterChangesTable> GetChanges()
        {
            return CoreManager.Instance.ServerDb.DbAccess.GetAllItems<MasterChangesTable>();
        }

        protected override void RemoveChanges(IEnumerable<ChangesStatus> statusList)
        {
            CoreManager.Instance.ChangesManager.RemoveChangesByStatus(statusList);
        }
        #endregion
    }
}
