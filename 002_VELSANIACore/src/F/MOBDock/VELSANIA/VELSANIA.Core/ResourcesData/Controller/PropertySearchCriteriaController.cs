/*
 * Reads and writes which stored metadata columns are searchable, through the same table of
 * TSelectedMetadataTable rows that the ordering controller uses. Work is queued with
 * BeginInvokeOnRequestThread, and results go to OnLoading and then OnGetData or OnSetData on the
 * respond thread. Setting the selection only flips IsSearchableColumn on existing rows; it never
 * adds or removes rows or changes their order. Exceptions are logged and reported as
 * ResultState.UnknownFailure.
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

    public class PropertySearchCriteriaController<TSelectedMetadataTable> : IPropertySearchCriteriaController, IRequestRespond
        where TSelectedMetadataTable : BaseSelectedMetadatasTable, new()
    {
        /// <summary>
        /// The metadata objects that stored ids are matched against when building the Data list.
        /// </summary>
        private List<ObjMetadata> mMetadatas = null;

        public event EventHandler<PropertySearchCriteriaGetEventArgs> OnGetData;
        public event EventHandler<PropertySearchCriteriaSetEventArgs> OnSetData;
        public event EventHandler OnLoading;

        public PropertySearchCriteriaController(List<ObjMetadata> metadatas)
        {
            mMetadatas = metadatas;
        }

        public void GetData()
        {
            this.BeginInvokeOnRequestThread(GetDataAction);
        }

        public void SetData(IEnumerable<string> selectedMetadataIds)
        {
            BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
            // SetDataAction reads this back as IEnumerable<string> and copies it into a list.
            param.Extra = selectedMetadataIds;
            this.BeginInvokeOnRequestThread(SetDataAction, null, param);
        }

        private void GetDataAction()
        {
            this.BeginInvokeOnRespondThread(() => { if (this.OnLoading != null) { this.OnLoading(this, null); } });
            PropertySearchCriteriaGetEventArgs arg = new PropertySearchCriteriaGetEventArgs(this);
            try
            {
                // Unlike reordering, no row is skipped here, so the container column can appear in
                // both Data and SelectedSearchKey.
                var selectedMetadata = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<TSelectedMetadataTable>();
                foreach (TSelectedMetadataTable sm in selectedMetadata)
                {
                    ObjMetadata temp = this.mMetadatas.FirstOrDefault(i => i.Id == sm.Id);
                    if (temp != null)
                    {
                        arg.Data.Add(temp);
                    }
                }
                // The second pass collects every searchable id, even ids that the first pass left
                // out of Data because they are missing from mMetadatas.
                foreach (TSelectedMetadataTable sm in selectedMetadata)
                {
                    if (sm.IsSearchableColumn)
                    {
                        arg.SelectedSearchKey.Add(sm.Id);
                    }
                }
            }
            catch (Exception ex)
            {
                D.LogW("Failed to get metadatas for search criteria: " + ex.Message);
                arg.State = ResultState.UnknownFailure;
            }

            this.BeginInvokeOnRespondThread(() => { if (this.OnGetData != null) { this.OnGetData(this, arg); } });
        }

        public void SetDataAction(BackgroundThreadRequestParam param)
        {
            this.BeginInvokeOnRespondThread(() => { if (this.OnLoading != null) { this.OnLoading(this, null); } });
            PropertySearchCriteriaSetEventArgs arg = new PropertySearchCriteriaSetEventArgs(this);
            try
            {
                // A list copy is made so that the fallback id can be added without changing the
                // caller's collection.
                List<string> selectedMetadataIds = (param.Extra as IEnumerable<string>)?.ToList();
                List<TSelectedMetadataTable> metadatasFromDb = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<TSelectedMetadataTable>();

                // An empty selection falls back to the first stored row, so at least one column
                // stays searchable.
                if (selectedMetadataIds.Count == 0)
                {
                    string firstColumn = metadatasFromDb.First().Id;
                    selectedMetadataIds.Add(firstColumn);
                }

                // Each stored row's flag is set to whether its id is in the selection. Example:
                // rows [C, A, B] with selection [B] gives C false, A false, B true. Selected ids
                // that have no stored row are ignored.
                foreach (TSelectedMetadataTable metadata in metadatasFromDb)
                {
                    string id;
                    if ((id = selectedMetadataIds.Where(p => p == metadata.Id).FirstOrDefault()) != null)
                    {
                        metadata.IsSearchableColumn = true;
                    }
                    else
                    {
                        metadata.IsSearchableColumn = false;
                    }
                }

                // The whole table is saved back with the updated flags, in the same row order it
                // was read.
                CoreManager.Instance.ServerDb.DbAccess.SaveItems(metadatasFromDb, true);
            }
            catch (Exception ex)
            {
                D.LogW("Failed to set property search criteria: " + ex.Message);
                arg.State = ResultState.UnknownFailure;
            }

            this.BeginInvokeOnRespondThread(() => { if (this.OnSetData != null) { this.OnSetData(this, arg); } });
        }
    }


    /// <summary>
    /// Both lists start empty, so listeners can iterate them even after a failure.
    /// </summary>
    public class PropertySearchCriteriaGetEventArgs : BaseEventArgs
    {
        public PropertySearchCriteriaGetEventArgs(object userState)
            : base(userState)
        {
            Data = new List<ObjMetadata>();
            SelectedSearchKey = new List<string>();
        }

        public List<ObjMetadata> Data { get; set; }

        public List<string> SelectedSearchKey { get; set; }
    }

    public class PropertySearchCriteriaSetEventArgs : BaseEventArgs
    {
        public PropertySearchCriteriaSetEventArgs(object userState)
            : base(userState)
        {

        }
    }
}
