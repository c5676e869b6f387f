/*
 * Builds the change-log summary grid. On a background request thread it makes sure the
 * column-selection table has rows and that the sort and searchable settings point at a selected
 * column, loads the changes through the subclass, keeps only the column properties that are
 * selected, orders their metadata by the stored selection, and parses columns plus one section of
 * rows into a grid data set raised through OnData on the respond thread. Subclasses supply where
 * changes come from, how they are removed by status and how sort settings are saved; the type
 * parameter is the table holding which columns are shown, their order and which are searchable. A
 * small update controller maps several UI actions to one refresh type.
 */
using Common.Util;
using VELSANIA.Core.Grid;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELSANIA.Core.Main.ChangeLog.Summary
{
    /// <summary>
    /// The new() constraint is what lets GetDefaultSelectedMetadatas create selection rows for
    /// whatever table type a subclass picks.
    /// </summary>
    public abstract class BaseChangeLogSummaryController<TSelectedMetadatasTable> : IRequestRespond, IRemoveChangeLogController where TSelectedMetadatasTable : BaseSelectedMetadatasTable, new()
    {
        #region Events
        public event System.Action<object, ChangeLogSummaryEventArgs> OnData;
        public event System.Action<object> OnLoading;
        public event System.Action<object> OnDataRemoved; 
        #endregion

        #region Private Properties
        /// <summary>
        /// Cache behind SearchableMetadatas; only null counts as not loaded, so an empty list is
        /// kept and not reloaded.
        /// </summary>
        List<String> mSearchableMetadatas; 
        #endregion

        #region Public Properties
        public string ChangeLogSummarySortedColumnKey { get; protected set; }
        public int ChangeLogSummarySortDirection { get; protected set; }
        public List<String> SearchableMetadatas
        {
            get
            {
                // Lazy load on first read pulls the searchable column ids from the database.
                if (mSearchableMetadatas == null)
                {
                    RefreshSearchableMetadatas();
                }
                return mSearchableMetadatas;
            }
            set
            {
                if (mSearchableMetadatas != value)
                {
                    mSearchableMetadatas = value;
                }
            }
        } 
        #endregion

        #region Abstract Methods
        protected abstract List<MasterChangesTable> GetChanges(); 
        protected abstract void RemoveChanges(IEnumerable<ChangesStatus> statusList);
        public abstract void UpdateChangeLogSortSettings(string sortKey, int sortDirection); 
        #endregion

        #region Initialization
        public BaseChangeLogSummaryController()
        {
        } 
        #endregion

        #region Private Methods
        /// <summary>
        /// The order of these adds sets the default column order and SortOrder values, and the
        /// first one, the id column, becomes the default searchable column. A fresh list of new
        /// property objects is built on each call.
        /// </summary>
        public List<BaseObjProperty<MasterChangesTable>> GetSummaryProperties()
        {
            List<BaseObjProperty<MasterChangesTable>> propertyList = new List<BaseObjProperty<MasterChangesTable>>();
            propertyList.Add(new ChangeLogIdProperty());
            propertyList.Add(new ChangeLogPluginTypeProperty());
            propertyList.Add(new ChangeLogTypeProperty());
            propertyList.Add(new ChangeLogChangeTypeProperty());
            propertyList.Add(new ChangeLogStatusProperty());
            propertyList.Add(new ChangeLogObjInfoProperty());
            propertyList.Add(new ChangeLogLastUpdateProperty());
            propertyList.Add(new ChangeLogOldValueProperty());
            propertyList.Add(new ChangeLogNewValueProperty());

            return propertyList;
        }

        /// <summary>
        /// Generate the property list based on the summarypropertylist.
        /// </summary>
        public List<ObjMetadata> GetSummaryPropertiesMetadatas()
        {
            List<BaseObjProperty<MasterChangesTable>> propertyList = GetSummaryProperties();
            foreach (var i in propertyList)
            {
                i.Initialize();
            }

            // Each property is initialized before its Metadata is collected.
            return propertyList.Select(i => i.Metadata).ToList();
        }

        public void GetData()
        {
            // The cancel callback given here is the empty CancelAction below.
            this.BeginInvokeOnRequestThread(GetDataAction, CancelAction, new BackgroundThreadRequestParam());
        }

        private void GetDataAction(BackgroundThreadRequestParam param)
        {
            this.BeginInvokeOnRespondThread(
                    () =>
                    {
                        if(OnLoading != null)
                        {
                            OnLoading(this);
                        }
                    }
                );

            // The selection table must be filled before the settings check, because
            // EnsureSettingsAvailable does nothing when no selection rows exist.
            EnsureMetadataAvailable();
            EnsureSettingsAvailable();

            //get the metadata to build the table
            List<TSelectedMetadatasTable> selectedMetadatas = GetSummarySelectedMetadatas();

            List<MasterChangesTable> changeLogsList = GetChanges();
            ChangeLogSummaryEventArgs args = new ChangeLogSummaryEventArgs(this);

            List<BaseObjProperty<MasterChangesTable>> propertyList = GetSummaryProperties();
            //Only keep the property which is in the selected metadata list
            propertyList = propertyList.Where(i => selectedMetadatas.Any(j => { return j.Id == i.Metadata.Id; })).ToList();

            //Initialize everything for the properties
            foreach (var i in propertyList)
            {
                i.Initialize();
            }

            //Generate the property metadata list based on the selected metadatas
            List<ObjMetadata> metadataList = new List<ObjMetadata>();
            // Walking the selection rows, not the property list, makes column order follow the
            // rows as GetAllItems returns them; a selection id with no matching property is
            // skipped.
            foreach (TSelectedMetadatasTable sm in selectedMetadatas)
            {
                BaseObjProperty<MasterChangesTable> property = propertyList.FirstOrDefault(i => { return i.Metadata.Id == sm.Id; });
                if (property != null)
                {
                    metadataList.Add(property.Metadata);
                }
            }

            // The parser shares the filtered property list, so each row gets cells only for the
            // selected columns.
            ChangeLogSummaryDataParser parser = new ChangeLogSummaryDataParser(propertyList);
            args.Data.Columns = parser.ParseColumns(metadataList);
            args.Data.Sections = parser.ParseSections(changeLogsList);

            this.BeginInvokeOnRespondThread(
                    () =>
                    {
                        if (OnData != null)
                        {
                            OnData(this, args);
                        }
                    }
                );
        }

        /// <summary>
        /// Intentionally empty; no per-request cleanup is done on cancel.
        /// </summary>
        private void CancelAction(BackgroundThreadRequestParam param)
        {
        }
        #endregion

        #region Public Methods


        #region Selected Metadatas
        /// <summary>
        /// Ensure the Summary Metadata is in the database.
        /// </summary>
        /// <returns>Returns true if it has been changed.</returns>
        protected bool EnsureMetadataAvailable()
        {
            // Defaults are written only when the table is empty, so an existing user selection is
            // never overwritten here.
            int c = CoreManager.Instance.ServerDb.DbAccess.GetItemsCount<TSelectedMetadatasTable>();
            bool changed = c < 1;
            if (changed)
            {
                CoreManager.Instance.ServerDb.DbAccess.ClearTable<TSelectedMetadatasTable>();
                IEnumerable<TSelectedMetadatasTable> defaultMetadatas = GetDefaultSelectedMetadatas();
                CoreManager.Instance.ServerDb.DbAccess.SaveItems<TSelectedMetadatasTable>(defaultMetadatas, false);
                // The cache is reloaded because the defaults mark the first column as searchable.
                RefreshSearchableMetadatas();
            }

            return changed;
        }

        protected void EnsureSettingsAvailable()
        {
            List<TSelectedMetadatasTable> selectedMetadatas = GetSummarySelectedMetadatas();
            // With no selection rows, both the searchable and the sort repairs are skipped.
            if (selectedMetadatas != null && selectedMetadatas.Count > 0)
            {
                // Ensure the first item is set to be searchable.
                if (SearchableMetadatas == null || SearchableMetadatas.Count == 0)
                {
                    // Only takes effect if a selection row with the id column's id exists, since
                    // SetSelectedMetadataToSearchable ignores a missing row.
                    SetSelectedMetadataToSearchable(new ChangeLogIdProperty().Metadata.Id);
                }

                // A sort key that is empty or no longer among the selected columns is reset to the
                // first selected column with direction 0, which is ListSortDirection.Ascending
                // when cast as the detail controller does.
                if (string.IsNullOrEmpty(ChangeLogSummarySortedColumnKey) || !selectedMetadatas.Any(i => i.Id == ChangeLogSummarySortedColumnKey))
                {
                    UpdateChangeLogSortSettings(selectedMetadatas.First().Id, 0);
                }
            }
        }

        /// <summary>
        /// Get a list of default selected metadatas for the <see cref="TSelectedMetadatasTable"/> if it has not been initialized.
        /// </summary>
        protected IEnumerable<TSelectedMetadatasTable> GetDefaultSelectedMetadatas()
        {
            int counter = 0;
            List<TSelectedMetadatasTable> result = new List<TSelectedMetadatasTable>();

            List<BaseObjProperty<MasterChangesTable>> propertyList = GetSummaryProperties();
            foreach (var i in propertyList)
            {
                // Initializers run left to right, so the searchable test reads counter before
                // SortOrder increments it: nine properties give SortOrder 0 to 8 with only the
                // first row searchable.
                result.Add(new TSelectedMetadatasTable() { Id = i.Metadata.Id, IsSearchableColumn = counter == 0, SortOrder = counter++ });
                
            }

            return result;
        }

        /// <summary>
        /// Get the metadata list that contains the client's column selection (the number and order).
        /// </summary>
        protected List<TSelectedMetadatasTable> GetSummarySelectedMetadatas()
        {
            return CoreManager.Instance.ServerDb.DbAccess.GetAllItems<TSelectedMetadatasTable>();
        }

        /// <summary>
        /// Set the selected metadata with the target metadataId to be searchable.
        /// </summary>
        /// <param name="metadataId"></param>
        protected void SetSelectedMetadataToSearchable(string metadataId)
        {
            // Looks the row up by its key; a null result leaves everything unchanged.
            TSelectedMetadatasTable metadata = CoreManager.Instance.ServerDb.DbAccess.Find<TSelectedMetadatasTable>(metadataId);
            if (metadata != null)
            {
                metadata.IsSearchableColumn = true;
                CoreManager.Instance.ServerDb.DbAccess.Update(metadata);
                RefreshSearchableMetadatas();
            }
        }

        /// <summary>
        /// Refresh the searchable metadata (refer to <see cref="SearchableMetadatas"/>) by getting the latest records from database.
        /// Need to be called when a new metadata is set to be searchable.
        /// </summary>
        public void RefreshSearchableMetadatas()
        {
            List<TSelectedMetadatasTable> selectedMetadatas = GetSummarySelectedMetadatas();
            // Keeps the ids of rows flagged searchable, in the order the rows were read.
            mSearchableMetadatas = selectedMetadatas.Where(p => p.IsSearchableColumn == true).Select(i => i.Id).ToList();
        }
        #endregion
        #endregion

        public void RemoveByStatus(IEnumerable<ChangesStatus> statusList)
        {
            BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
            // The status list rides in Extra and is read back with as, so a value of another type
            // would reach RemoveChanges as null.
            param.Extra = statusList;
            this.BeginInvokeOnRequestThread(RemoveByStatusAction, CancelAction, param);
        }

        private void RemoveByStatusAction(BackgroundThreadRequestParam param)
        {
            this.BeginInvokeOnRespondThread(
                    () =>
                    {
                        if (OnLoading != null)
                        {
                            OnLoading(this);
                        }
                    }
                );

            IEnumerable<ChangesStatus> statusList = param.Extra as IEnumerable<ChangesStatus>;
            RemoveChanges(statusList);

            this.BeginInvokeOnRespondThread(
                    () =>
                    {
                        if (OnDataRemoved != null)
                        {
                            // Unlike the detail controller's removal event, this one carries no
                            // id, since many rows may go at once.
                            OnDataRemoved(this);
                        }
                    }
                );
        }
    }

    /// <summary>
    /// Turns changes into grid rows using a shared list of column properties.
    /// </summary>
    public class ChangeLogSummaryDataParser : GridDataParser
    {
        #region Private properties
        /// <summary>
        /// The same property objects are reused for every row; ParseRowData reassigns their Obj
        /// before reading each cell.
        /// </summary>
        List<BaseObjProperty<MasterChangesTable>> mPropertyList;
        #endregion

        #region Initialization
        public ChangeLogSummaryDataParser(List<BaseObjProperty<MasterChangesTable>> propertyList)
        {
            mPropertyList = propertyList;
        }
        #endregion

        #region Public Methods
        public Dictionary<string, GridSectionData> ParseSections(List<MasterChangesTable> objList)
        {
            D.LogD("ParseSections before");
            Dictionary<string, GridSectionData> sections = new Dictionary<string, GridSectionData>();

            // Everything goes into one section with id "0"; for 12 changes the label reads
            // "Changes (12)".
            GridSectionData section = new GridSectionData() { Id = 0.ToString(), MainLabel = string.Format("Changes ({0})", objList.Count) };
            foreach (var obj in objList)
            {
                GridRowData row = ParseRowData(obj);
                section.Rows.Add(row.Id, row);
            }
            sections.Add(section.Id, section);
            D.LogD("ParseSections after");
            return sections;
        }
        #endregion

        #region Protected Methods
        protected GridRowData ParseRowData(MasterChangesTable obj)
        {
            GridRowData row = new GridRowData();
            row.Id = obj.Id.ToString();
            // Row status starts from the new row's default and is combined with the change's own
            // status.
            row.Status = ChangesManager.CalculateObjStatus(row.Status, (ChangesStatus)obj.Status);
            foreach (var j in mPropertyList)
            {
                // Obj must be set before GetGridCell, since the cell is built from whichever
                // change the property currently points at.
                j.Obj = obj;
                row.Cells.Add(j.Metadata.Id, j.GetGridCell());
            }

            //Special handling for failed row
            if (row.Status == VELSANIA.Core.Grid.RowStatus.HasFailedChanges && !obj.IsRead)
            {
                // A failed change the user has not read is flagged on its first cell only; First
                // throws if the row has no cells.
                row.Cells.Values.First().Status = CellStatus.Failed;
            }
            return row;
        }
        #endregion
    }

    /// <summary>
    /// Every setter here records the same refresh type; they differ only in whether an update event
    /// is sent by default, off for reorder and selection changes, on for manual refresh and
    /// removal.
    /// </summary>
    public class ChangeLogSummaryDataUpdateController : BaseDataUpdateController
    {
        public ChangeLogSummaryDataUpdateController()
            : base()
        {
        }

        public void SetPropertyReorderUpdated(bool toSendUpdateEvent = false)
        {
            UpdateRefreshType(Common.Data.RefreshType.Sort_Search_FromDataCollection, false);
            HandleEventUpdate(toSendUpdateEvent);
        }

        public void SetPropertySelectionUpdated(bool toSendUpdateEvent = false)
        {
            this.UpdateRefreshType(Common.Data.RefreshType.Sort_Search_FromDataCollection, false);
            HandleEventUpdate(toSendUpdateEvent);
        }

        public void SetManualRefresh(bool toSendUpdateEvent = true)
        {
            this.UpdateRefreshType(Common.Data.RefreshType.Sort_Search_FromDataCollection, false);
            HandleEventUpdate(toSendUpdateEvent);
        }

        public void SetDataRemoved(bool toSendUpdateEvent = true)
        {
            this.UpdateRefreshType(Common.Data.RefreshType.Sort_Search_FromDataCollection, false);
            HandleEventUpdate(toSendUpdateEvent);
        }
    }
}
