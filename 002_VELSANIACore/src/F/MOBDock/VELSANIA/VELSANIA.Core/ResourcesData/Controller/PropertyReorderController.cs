/*
 * Loads and saves the display order of metadata columns kept in a table of TSelectedMetadataTable
 * rows. GetData and SetData queue their work through BeginInvokeOnRequestThread, and each action
 * reports back through BeginInvokeOnRespondThread: first OnLoading, then OnGetData or OnSetData.
 * The first stored row is a fixed container column that reading skips and writing always keeps at
 * sort order 0. On any exception, the event args carry ResultState.UnknownFailure.
 */
namespace VELSANIA.Core.ResourcesData.Controller
{
    using VELSANIA.Core.Helpers;
    using VELSANIA.Core.ResourcesData.Model;
    using System.Collections.Generic;
    using System.Linq;
    using Common.Data;
    using Common.Util;
    using System;

    /// <summary>
    /// TSelectedMetadataTable is the stored row type; new() lets SetDataAction create rows for ids
    /// the table does not hold yet.
    /// </summary>
    public class PropertyReorderController<TSelectedMetadataTable> : IPropertyReorderController, IRequestRespond
        where TSelectedMetadataTable : BaseSelectedMetadatasTable, new()
    {
        /// <summary>
        /// Every metadata object the controller can resolve; GetDataAction returns only stored ids
        /// found in this list.
        /// </summary>
        private List<ObjMetadata> mMetadatas = null;

        public event EventHandler<PropertyReorderGetEventArgs> OnGetData;
        public event EventHandler<PropertyReorderSetEventArgs> OnSetData;
        public event EventHandler OnLoading;

        public PropertyReorderController(List<ObjMetadata> metadatas)
        {
            mMetadatas = metadatas;
        }

        public void GetData()
        {
            this.BeginInvokeOnRequestThread(GetDataAction);
        }

        /// <summary>
        /// The list travels to the background action in param.Extra, and SetDataAction casts it
        /// back to List&lt;ObjMetadata&gt;.
        /// </summary>
        public void SetData(List<ObjMetadata> selectedMetadatas)
        {
            BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
            param.Extra = selectedMetadatas;
            this.BeginInvokeOnRequestThread(SetDataAction, null, param);
        }

        private void GetDataAction()
        {
            this.BeginInvokeOnRespondThread(() => { if (this.OnLoading != null) { this.OnLoading(this, null); } });
            PropertyReorderGetEventArgs arg = new PropertyReorderGetEventArgs(this);
            try
            {
                // Skip(1) drops the first stored row, which is the container column. The rest come
                // back in the order GetAllItems returns them.
                IEnumerable<TSelectedMetadataTable> selectedMetadata = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<TSelectedMetadataTable>().Skip(1);
                foreach (TSelectedMetadataTable sm in selectedMetadata)
                {
                    // Stored ids with no matching entry in mMetadatas are left out of the result
                    // without an error.
                    ObjMetadata temp = this.mMetadatas.FirstOrDefault(i => i.Id == sm.Id);
                    if (temp != null)
                    {
                        arg.Data.Add(temp);
                    }
                }
            }
            catch (Exception ex)
            {
                D.LogW("Failed to get metadatas for selection: " + ex.Message);
                // Data may already hold some items when the failure happens; listeners should
                // check State.
                arg.State = ResultState.UnknownFailure;
            }

            this.BeginInvokeOnRespondThread(() => { if (this.OnGetData != null) { this.OnGetData(this, arg); } });
        }

        public void SetDataAction(BackgroundThreadRequestParam param)
        {
            this.BeginInvokeOnRespondThread(() => { if (this.OnLoading != null) { this.OnLoading(this, null); } });
            PropertyReorderSetEventArgs arg = new PropertyReorderSetEventArgs(this);
            try
            {
                List<ObjMetadata> selectedMetadatas = param.Extra as List<ObjMetadata>;

                // First column is an artificial untouchable container, sort order should start at 1
                List<TSelectedMetadataTable> metadatasFromDb = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<TSelectedMetadataTable>();
                // FirstOrDefault is null on an empty table; in that case no container row is
                // written and user columns start at order 0.
                TSelectedMetadataTable firstColumn = metadatasFromDb.FirstOrDefault();
                // These are selected columns that already exist and are marked searchable. Their
                // count decides the container's searchable flag below.
                List<TSelectedMetadataTable> selectedMetadataFromDb = metadatasFromDb
                    .Where(p => selectedMetadatas.Any(s => s.Id == p.Id))
                    .Where(x => x.IsSearchableColumn).ToList();

                List<TSelectedMetadataTable> newOrder = new List<TSelectedMetadataTable>();
                int sortOrder = 0;
                if (firstColumn != null)
                {
                    newOrder.Add(new TSelectedMetadataTable()
                    {
                        Id = firstColumn.Id,
                        SortOrder = sortOrder++,
                        IsSearchableColumn = selectedMetadataFromDb.Count > 0 ? firstColumn.IsSearchableColumn : true
                    });
                }

                foreach (var metadata in selectedMetadatas)
                {
                    TSelectedMetadataTable temp;
                    // An existing row keeps its searchable flag and only gets a new SortOrder.
                    // Continuing the example, B becomes order 1.
                    if ((temp = metadatasFromDb.Where(p => p.Id == metadata.Id).FirstOrDefault()) != null)
                    {
                        temp.SortOrder = sortOrder++;
                        newOrder.Add(temp);
                    }
                    else
                    {
                        // Ids not yet stored get a new row that is not searchable. Continuing the
                        // example, D becomes order 2.
                        newOrder.Add(new TSelectedMetadataTable()
                        {
                            Id = metadata.Id,
                            SortOrder = sortOrder++,
                            IsSearchableColumn = false
                        });
                    }
                }

                // Only the container and the selected ids are in newOrder, so stored rows missing
                // from the selection are not written back.
                CoreManager.Instance.ServerDb.DbAccess.ClearAndSaveItems(newOrder, false);
            }
            catch (Exception ex)
            {
                D.LogW("Failed to set property order: " + ex.Message);
                arg.State = ResultState.UnknownFailure;
            }

            this.BeginInvokeOnRespondThread(() => { if (this.OnSetData != null) { this.OnSetData(this, arg); } });
        }
    }


    /// <summary>
    /// Data is never null because the constructor sets it to an empty list.
    /// </summary>
    public class PropertyReorderGetEventArgs : BaseEventArgs
    {
        public PropertyReorderGetEventArgs(object userState)
            : base(userState)
        {
            this.Data = new List<ObjMetadata>();
        }

        public List<ObjMetadata> Data { get; set; }
    }

    public class PropertyReorderSetEventArgs : BaseEventArgs
    {
        public PropertyReorderSetEventArgs(object userState)
            : base(userState)
        {

        }
    }
}
