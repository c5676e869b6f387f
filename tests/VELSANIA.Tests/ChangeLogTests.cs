using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Core.Grid;
using VELSANIA.Core.Main;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.Main.ChangeLog.Detail;
using VELSANIA.Core.Main.ChangeLog.Summary;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using Xunit;

namespace VELSANIA.Tests
{
    /// <summary>
    /// The change log through its controllers: this product's left menu has no change-log row (IsVelraRixApp is
    /// false), so no user reaches its screens; their rules are checked where the screens call them. Each test starts
    /// from three changes of the demo farm's climate setpoints: pending, failed (unread), done.
    /// </summary>
    [Collection("app")]
    public class ChangeLogTests : IDisposable
    {
        readonly int pending, failed, done;

        public ChangeLogTests()
        {
            TestApp.ConnectToDemoFarm();
            Db.ClearTable<MasterChangesTable>();
            Db.ClearTable<ChangeLogSummarySelectedMetadatasTable>();
            new ChangeLogSummaryController().UpdateChangeLogSortSettings(null, 0);
            pending = Add(ChangesStatus.Pending, "House 2", 3);
            failed = Add(ChangesStatus.Failed, "House 1", 1);
            done = Add(ChangesStatus.Success, "House 3", 2);
        }

        public void Dispose()
        {
            Db.ClearTable<MasterChangesTable>();
            TestApp.Disconnect();
        }

        static VELSANIA.Core.Database.BaseSQLiteDbAccess Db => CoreManager.Instance.ServerDb.DbAccess;

        // A change of a plugin that syncs nothing, so that the changes manager leaves it as it is.
        static int Add(ChangesStatus status, string house, int minute)
        {
            var change = new MasterChangesTable
            {
                PluginType = "ChangeLogTests", Type = 1, SubType = "Setpoint", ObjectInfo = house, Status = (int)status,
                OldValue = "20", NewValue = "21", LastUpdate = "2024-05-10T08:0" + minute + ":00Z", LastUpdateSort = minute
            };
            CoreManager.Instance.ChangesManager.AddChanges(change);
            return change.Id.Value;
        }

        static GridDataSet Summary(ChangeLogSummaryController controller)
        {
            GridDataSet data = null;
            controller.OnData += (sender, e) => data = e.Data;
            controller.GetData();
            Assert.True(TestApp.WaitFor(() => data != null));
            return data;
        }

        [Fact]
        public void Summary_GridOfTheChanges_WithEachRowsStatus_SortedByAColumnAsTheScreenSortsIt()
        {
            var controller = new ChangeLogSummaryController();
            var data = Summary(controller);

            Assert.Equal(new[] { "general/id", "general/plugintype", "general/type", "general/changetype", "general/status", "detail/objinfo", "general/lastupdate", "detail/oldvalue", "detail/newvalue" },
                         data.Columns.Keys);
            var section = data.Sections.Values.Single();
            Assert.Equal("Changes (3)", section.MainLabel);
            Assert.Equal(new[] { "Pending", "Failed", "Success" }, section.Rows.Values.Select(r => r.Cells["general/status"].Value));
            Assert.Equal(new[] { RowStatus.HasPendingChanges, RowStatus.HasFailedChanges, RowStatus.Normal }, section.Rows.Values.Select(r => r.Status));
            Assert.Equal(CellStatus.Failed, section.Rows[failed.ToString()].Cells["general/id"].Status);
            Assert.Equal("general/id", controller.ChangeLogSummarySortedColumnKey);

            controller.UpdateChangeLogSortSettings("detail/objinfo", (int)ListSortDirection.Descending);
            data.Sort("detail/objinfo", ListSortDirection.Descending, null, true, new global::Common.Comparer.SemiNumericComparer(false));
            Assert.Equal(new[] { "House 3", "House 2", "House 1" }, section.Rows.Values.Select(r => r.Cells["detail/objinfo"].Value));
            Assert.Equal("detail/objinfo", new ChangeLogSummaryController().ChangeLogSummarySortedColumnKey);
        }
        [Fact]
        public void DetailPager_PagesInTheSummarysSortOrder_AndRemovesTheChangeShown()
        {
            // the summary saves the key of the column header the user tapped
            new ChangeLogSummaryController().UpdateChangeLogSortSettings(new ChangeLogObjInfoProperty().Metadata.Id, (int)ListSortDirection.Ascending);
            var controller = new ChangeLogDetailController();
            ChangeLogDetailObjListEventArgs pages = null;
            int removed = 0;
            controller.OnGetObjListData += (sender, e) => pages = e;
            controller.OnDataRemoved += (sender, id) => removed = id;

            controller.GetObjList(pending);
            Assert.True(TestApp.WaitFor(() => pages != null));
            Assert.Equal(new[] { "House 1", "House 2", "House 3" }, pages.ObjList.Values.Select(c => c.ObjectInfo));
            Assert.Equal(1, pages.CurrentPageIndex);

            Assert.Equal(1, CoreManager.Instance.ChangesManager.GetUnreadFailedChangesCount());
            controller.Remove(failed);
            Assert.True(TestApp.WaitFor(() => removed == failed));
            Assert.Equal(new[] { pending, done }, Db.GetAllItems<MasterChangesTable>().Select(c => c.Id.Value));
            Assert.Equal(0, CoreManager.Instance.ChangesManager.GetUnreadFailedChangesCount());
        }

        [Fact]
        public void Retry_OnlyAPendingOrFailedChangeIsEdited_AndBulkRemoveTakesTheStatusesChosen()
        {
            var changes = CoreManager.Instance.ChangesManager;
            Assert.True(changes.StartEditing(failed));
            Assert.True(changes.StartEditing(pending));
            Assert.False(changes.StartEditing(done));
            Assert.True(Db.Find<MasterChangesTable>(failed).IsEditing);
            changes.StopEditing(failed);
            Assert.False(Db.Find<MasterChangesTable>(failed).IsEditing);

            var controller = new ChangeLogSummaryController();
            bool removed = false;
            controller.OnDataRemoved += sender => removed = true;
            controller.RemoveByStatus(new[] { ChangesStatus.Failed, ChangesStatus.Success });
            Assert.True(TestApp.WaitFor(() => removed));
            Assert.Equal(new[] { pending }, Db.GetAllItems<MasterChangesTable>().Select(c => c.Id.Value));
        }

        [Fact]
        public void Columns_ChosenReorderedAndSearched_ShapeTheGrid()
        {
            var controller = new ChangeLogSummaryController();
            var metadatas = controller.GetSummaryPropertiesMetadatas();
            Summary(controller);
            Assert.Equal(new[] { "general/id" }, controller.SearchableMetadatas);

            bool set = false;
            var selection = new PropertySelectionController<ChangeLogSummarySelectedMetadatasTable>(metadatas);
            selection.OnSetData += (sender, e) => set = e.IsSuccess;
            selection.SetData(new[] { "general/status", "detail/objinfo", "general/lastupdate" });
            Assert.True(TestApp.WaitFor(() => set));
            Assert.Equal(new[] { "general/id", "general/status", "detail/objinfo", "general/lastupdate" }, Summary(controller).Columns.Keys);

            set = false;
            var reorder = new PropertyReorderController<ChangeLogSummarySelectedMetadatasTable>(metadatas);
            reorder.OnSetData += (sender, e) => set = e.IsSuccess;
            reorder.SetData(metadatas.Where(m => m.Id == "general/lastupdate" || m.Id == "detail/objinfo").Reverse().ToList());
            Assert.True(TestApp.WaitFor(() => set));
            Assert.Equal(new[] { "general/id", "general/lastupdate", "detail/objinfo" }, Summary(controller).Columns.Keys);

            set = false;
            var search = new PropertySearchCriteriaController<ChangeLogSummarySelectedMetadatasTable>(metadatas);
            search.OnSetData += (sender, e) => set = e.IsSuccess;
            search.SetData(new[] { "detail/objinfo" });
            Assert.True(TestApp.WaitFor(() => set));
            controller.RefreshSearchableMetadatas();
            Assert.Equal(new[] { "detail/objinfo" }, controller.SearchableMetadatas);
        }
    }
}
