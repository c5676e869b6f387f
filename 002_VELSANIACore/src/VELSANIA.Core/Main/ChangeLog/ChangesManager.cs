/*
 * Keeps a capped log of change records in the server database and runs one background thread that
 * hands each record that is ready to sync to the sync plugin registered for its plugin type.
 * Producers add or update records through the Add and Update methods, and these set an auto-reset
 * event. The worker wakes on that event, claims one ReadyToSync record that is not being edited by
 * marking it Executing, and calls the plugin's SyncChanges outside the lock. Editing calls set
 * IsEditing so the worker's query skips those records, and removals pass each record to its plugin
 * through RemoveChanges. Most database work runs under one shared lock, while Start and Stop use a
 * separate lock around the thread's life.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Common.Plugins;
using VELSANIA.Core.Database;
using VELSANIA.Core.Grid;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using System.Threading;

namespace VELSANIA.Core.Main.ChangeLog
{
	public class ChangesManager
	{	
		/// <summary>
		/// Worker thread. It is null when not running, set by Start, and cleared by Stop after
		/// Join.
		/// </summary>
		private Thread mThread = null;
		/// <summary>
		/// Auto-reset event: each Set releases one WaitOne in the worker, and several Sets before a
		/// wait collapse into one. This is why the worker sets it again while ReadyToSync records
		/// remain.
		/// </summary>
		private EventWaitHandle mHasWorkHandle = null;
		/// <summary>
		/// Guards only Start and Stop, so Stop can hold it while joining the worker, which never
		/// takes it.
		/// </summary>
		private object mStartStopLock = new object();
		/// <summary>
		/// Serializes read-then-write sequences on the changes table, such as claiming a record for
		/// editing or for the worker, so the two cannot interleave on the same record.
		/// </summary>
		private object mChangesLock = new object();
		/// <summary>
		/// Checked by the worker after each blocking step. It is volatile so the write in Stop is
		/// seen on the worker thread.
		/// </summary>
		private volatile bool mIsStopWork;
		/// <summary>
		/// Cap on records whose status is neither ReadyToSync nor Executing. Older ones are deleted
		/// in AddChanges and AddMultipleChanges.
		/// </summary>
		private const int MAX_CHANGES = 1000;
		
		public ChangesManager()
		{
			mHasWorkHandle = new AutoResetEvent(false);
		}
		
		/// <summary>
		/// Failed is sticky: once the object has failed changes it stays so whatever the new change
		/// status. Otherwise Failed maps to HasFailedChanges, Pending to HasPendingChanges, and
		/// every other status, Executing included, to Normal; for example (Normal, Executing) gives
		/// Normal.
		/// </summary>
		public static ObjStatus CalculateObjStatus(ObjStatus currentObjStatus, ChangesStatus changeStatus)
		{
			if (currentObjStatus == ObjStatus.HasFailedChanges)
				return ObjStatus.HasFailedChanges;
			if (changeStatus == ChangesStatus.Failed)
				return ObjStatus.HasFailedChanges;
			if (changeStatus == ChangesStatus.Pending)
				return ObjStatus.HasPendingChanges;
			return ObjStatus.Normal;
		}
		
		/// <summary>
		/// Same sticky-Failed rule as above, but Executing keeps its own state. For example
		/// (Pending, Executing) gives Executing, and (Failed, Pending) stays Failed.
		/// </summary>
		public static KeyValueStatus CalculateKeyValueStatus(KeyValueStatus currentKvStatus, ChangesStatus changeStatus)
		{
			if(currentKvStatus == KeyValueStatus.Failed)
				return KeyValueStatus.Failed;
			if(changeStatus == ChangesStatus.Failed)
				return KeyValueStatus.Failed;
			if(changeStatus == ChangesStatus.Pending)
				return KeyValueStatus.Pending;
			if(changeStatus == ChangesStatus.Executing)
				return KeyValueStatus.Executing;
			return KeyValueStatus.Normal;
		}
		
		/// <summary>
		/// Row form of the object rule: only a current HasFailedChanges is kept, so
		/// (HasPendingChanges, ReadyToSync) returns Normal.
		/// </summary>
		public static RowStatus CalculateObjStatus(RowStatus currentObjStatus, ChangesStatus changeStatus)
		{
			if (currentObjStatus == RowStatus.HasFailedChanges)
				return RowStatus.HasFailedChanges;
			if (changeStatus == ChangesStatus.Failed)
				return RowStatus.HasFailedChanges;
			if (changeStatus == ChangesStatus.Pending)
				return RowStatus.HasPendingChanges;
			return RowStatus.Normal;
		}
		
		/// <summary>
		/// Cell form of the key-value rule, with the same order of checks.
		/// </summary>
		public static CellStatus CalculatePropertyStatus(CellStatus currentKvStatus, ChangesStatus changeStatus)
		{
			if (currentKvStatus == CellStatus.Failed)
				return CellStatus.Failed;
			if (changeStatus == ChangesStatus.Failed)
				return CellStatus.Failed;
			if (changeStatus == ChangesStatus.Pending)
				return CellStatus.Pending;
			if (changeStatus == ChangesStatus.Executing)
				return CellStatus.Executing;
			return CellStatus.Normal;
		}
		
		/// <summary>
		/// Unlike the other object-level rules, Executing counts as pending here, so (Normal,
		/// Executing) gives HasPendingChanges.
		/// </summary>
		public static ObjRowStatus CalculatePropertyStatus(ObjRowStatus currentKvStatus, ChangesStatus changeStatus)
		{
			if(currentKvStatus == ObjRowStatus.HasFailedChanges)
				return ObjRowStatus.HasFailedChanges;
			if(changeStatus == ChangesStatus.Failed)
				return ObjRowStatus.HasFailedChanges;
			if(changeStatus == ChangesStatus.Pending)
				return ObjRowStatus.HasPendingChanges;
			if(changeStatus == ChangesStatus.Executing)
				return ObjRowStatus.HasPendingChanges;
			return ObjRowStatus.Normal;
		}

        /// <summary>
        /// Marks the record with primary key objId as read or unread. IsRead is stored as the
        /// strings "1" and "0", which the unread counts filter on.
        /// </summary>
        public void SetDataIsRead(int objId, bool isRead)
        {
            lock (mChangesLock)
            {
                var whereClause = new WhereCondition();
                whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.Id),
                    WhereCondition.TypeExpression.Equal, objId.ToString());
                CoreManager.Instance.ServerDb.DbAccess.UpdateColumns<MasterChangesTable>(MembersOf<MasterChangesTable>.GetName(x => x.IsRead), isRead ? "1" : "0", whereClause);
            }
        }
        
        /// <summary>
        /// Claims a record for editing only when it is ReadyToSync or Failed. An Executing or other
        /// status returns false, as does an unknown id. The IsEditing flag removes the record from
        /// the worker's query until StopEditing clears it.
        /// </summary>
        public bool StartEditing(int objId)
        {
	        lock (mChangesLock)
	        {
		        var changesInfo = CoreManager.Instance.ServerDb.DbAccess.Find<MasterChangesTable>(objId);
		        if (changesInfo != null)
		        {
			        if (changesInfo.Status == ((int)ChangesStatus.ReadyToSync) || changesInfo.Status == ((int)ChangesStatus.Failed))
			        {
				        changesInfo.IsEditing = true;
				        CoreManager.Instance.ServerDb.DbAccess.Update(changesInfo);
				        return true;
			        }
		        }
	        }
	        return false;
        }
        
        
        /// <summary>
        /// Same rule as the overload above, with the record found by its ChangeId.
        /// </summary>
        public bool StartEditing(string changeId)
        {
	        lock (mChangesLock)
	        {
		        var whereClause = new WhereCondition();
		        whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.ChangeId),
			        WhereCondition.TypeExpression.Equal, changeId);
		        var changesInfo = CoreManager.Instance.ServerDb.DbAccess.Find<MasterChangesTable>(whereClause);
		        if (changesInfo != null)
		        {
			        if (changesInfo.Status == ((int)ChangesStatus.ReadyToSync) || changesInfo.Status == ((int)ChangesStatus.Failed))
			        {
				        changesInfo.IsEditing = true;
				        CoreManager.Instance.ServerDb.DbAccess.Update(changesInfo);
				        return true;
			        }
		        }
	        }
	        return false;
        }
        
        /// <summary>
        /// Clears IsEditing whatever the status, so a ReadyToSync record becomes visible to the
        /// worker again. Nothing is written when Find returns no record.
        /// </summary>
        public void StopEditing(int? objId)
        {
	        lock (mChangesLock)
	        {
		        var changesInfo = CoreManager.Instance.ServerDb.DbAccess.Find<MasterChangesTable>(objId);
		        if (changesInfo != null)
		        {
			        changesInfo.IsEditing = false;
			        CoreManager.Instance.ServerDb.DbAccess.Update(changesInfo);
		        }
	        }
        }

        /// <summary>
        /// ChangeId form of StopEditing; it also does nothing when no record matches.
        /// </summary>
        public void StopEditing(string changeId)
        {
	        lock (mChangesLock)
	        {
		        var whereClause = new WhereCondition();
		        whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.ChangeId),
			        WhereCondition.TypeExpression.Equal, changeId);
		        var changesInfo = CoreManager.Instance.ServerDb.DbAccess.Find<MasterChangesTable>(whereClause);
		        if (changesInfo != null)
		        {
			        changesInfo.IsEditing = false;
			        CoreManager.Instance.ServerDb.DbAccess.Update(changesInfo);
		        }
	        }
        }
		
		/// <summary>
		/// Unlike StartEditing, this sets IsEditing without checking status, so a record in any
		/// state is flagged. It returns null when the ChangeId is unknown.
		/// </summary>
		public MasterChangesTable GetChangeInfoForEditing(string changeId)
		{
			lock (mChangesLock)
			{
				MasterChangesTable changeInfo = GetChangesInfoByChangeId(changeId);
				if (changeInfo != null)
				{
					changeInfo.IsEditing = true;
					CoreManager.Instance.ServerDb.DbAccess.Update(changeInfo);
				}
				return changeInfo;
			}
		}

        /// <summary>
        /// Finds the newest record (highest LastUpdateSort) with the same plugin, type, subtype,
        /// origin and object id. It claims that record for editing when it is still ReadyToSync or
        /// Failed, so the caller can overwrite it instead of adding another record. It returns null
        /// when nothing matches or the newest is in another state; older matches are not
        /// considered.
        /// </summary>
        public MasterChangesTable CheckNeedReplaceLastChanges(string pluginType, int type, string subType, string origin, string objId)
        {
	        lock (mChangesLock)
	        {
		        var changesInfos = GetChangesInfoList(pluginType, type, subType, origin, objId);
		        if (changesInfos.Count > 0)
		        {
			        var changeInfo = changesInfos.OrderByDescending(i => i.LastUpdateSort).FirstOrDefault();
			        if (changeInfo != null)
			        {
				        if (changeInfo.Status == ((int) ChangesStatus.ReadyToSync) ||
				            changeInfo.Status == ((int) ChangesStatus.Failed))
				        {
					        changeInfo.IsEditing = true;
					        CoreManager.Instance.ServerDb.DbAccess.Update(changeInfo);
					        return changeInfo;
				        }
			        }
		        }
	        }
	        return null;
        }

        /// <summary>
        /// Not locked itself; GetChangeInfoForEditing calls it while holding mChangesLock.
        /// </summary>
        public MasterChangesTable GetChangesInfoByChangeId(string changeId)
        {
	        var whereClause = new WhereCondition();
	        whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.ChangeId),
		        WhereCondition.TypeExpression.Equal, changeId);
	        return CoreManager.Instance.ServerDb.DbAccess.Find<MasterChangesTable>(whereClause);
        }
		
		/// <summary>
		/// All five values become equality conditions. Not locked itself;
		/// CheckNeedReplaceLastChanges calls it under the lock.
		/// </summary>
		public List<MasterChangesTable> GetChangesInfoList(string pluginType, int type, string subType, string origin, string objId)
        {
            var whereClause = new WhereCondition();
			whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.PluginType),
				WhereCondition.TypeExpression.Equal, pluginType);
			whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.Type),
				WhereCondition.TypeExpression.Equal, type.ToString());
            whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.SubType),
	            WhereCondition.TypeExpression.Equal, subType);
            whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.Origin),
	            WhereCondition.TypeExpression.Equal, origin);
            whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.ObjectId),
				WhereCondition.TypeExpression.Equal, objId);
			return CoreManager.Instance.ServerDb.DbAccess.Query<MasterChangesTable>(whereClause);
        }

        public int GetUnreadChangesCount()
        {
	        var whereClause = new WhereCondition();
	        whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.IsRead),
		        WhereCondition.TypeExpression.Equal, "0");
	        return CoreManager.Instance.ServerDb.DbAccess.GetItemsCount<MasterChangesTable>(whereClause);
        }
		
		/// <summary>
		/// This is the count NotifyNewChangeLogCount reports, so records that are read or not
		/// failed do not add to it.
		/// </summary>
		public int GetUnreadFailedChangesCount()
		{
			var whereClause = new WhereCondition();
			whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.IsRead), 
				WhereCondition.TypeExpression.Equal, "0");
			whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.Status), 
				WhereCondition.TypeExpression.Equal, ((int)ChangesStatus.Failed).ToString());
			return CoreManager.Instance.ServerDb.DbAccess.GetItemsCount<MasterChangesTable>(whereClause);
		}
		
		/// <summary>
		/// Counts by status alone, so records being edited or owned by plugins outside the worker's
		/// filter are included.
		/// </summary>
		public int GetPendingChangesCount()
		{
			var whereClause = new WhereCondition();
			whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.Status),
				WhereCondition.TypeExpression.Equal, ((int) ChangesStatus.ReadyToSync).ToString());
			return CoreManager.Instance.ServerDb.DbAccess.GetItemsCount<MasterChangesTable>(whereClause);
		}
		
        /// <summary>
        /// Only the query runs under the lock; sorting works on the returned list outside it.
        /// </summary>
        public IEnumerable<MasterChangesTable> GetChangesByPlugin(string plugin, String sortKey = "", ListSortDirection sortDirection = ListSortDirection.Ascending)
        {
	        List<MasterChangesTable> changes;
	        lock (mChangesLock)
	        {
		        changes = CoreManager.Instance.ServerDb.DbAccess.Query<MasterChangesTable>(
			        new MasterChangesTable().GetQueryForPluginType(plugin));
	        }
	        changes = SortChanges(changes, sortKey, sortDirection);
	        return changes;
        }
        
        
        /// <summary>
        /// With an empty or null sortKey the list comes back unchanged. Otherwise each record is
        /// paired with its sort value and Id, and Id breaks ties in the same direction. Records
        /// with equal values therefore come out in Id order.
        /// </summary>
        public List<MasterChangesTable> SortChanges(List<MasterChangesTable> changes, string sortKey, ListSortDirection sortDirection)
        {
	        if (!string.IsNullOrEmpty(sortKey))
	        {
		        var objectsForSort = new List<ObjectForSort<MasterChangesTable>>();
		        foreach (var change in changes)
		        {
			        var objectForSort = new ObjectForSort<MasterChangesTable>()
			        {
				        Obj = change,
				        SortColumnRawValue = GetSortColumnValue(change, sortKey),
				        FirstSortKey = change.Id
			        };
			        objectsForSort.Add(objectForSort);
		        }
		        if (sortDirection == ListSortDirection.Ascending)
		        {
			        objectsForSort = objectsForSort.OrderBy(t => t.SortColumnRawValue).ThenBy(t => t.FirstSortKey)
				        .ToList();
		        }
		        else
		        {
			        objectsForSort = objectsForSort.OrderByDescending(t => t.SortColumnRawValue)
				        .ThenByDescending(t => t.FirstSortKey).ToList();
		        }
		        changes = objectsForSort.Select(i => i.Obj).ToList();
	        }
	        return changes;
        }
        
        
        /// <summary>
        /// Maps a column key to the value to compare. Unknown keys return an empty string for every
        /// record, so the Id tie-breaker alone decides the order.
        /// </summary>
        private IComparable GetSortColumnValue(MasterChangesTable obj, string sortKey)
			{
				switch (sortKey)
				{
					case "general/id":
						return obj.Id;
					case "general/plugintype":
						return obj.PluginType;
					case "general/type":
						return obj.Type;
					case "general/changetype":
						return obj.SubType;
					case "general/status":
						return obj.Status;
					case "detail/objinfo":
						return obj.ObjectInfo;
					case "general/lastupdate":
						return obj.LastUpdateSort;
					case "detail/oldvalue":
						return obj.OldValue;
					case "detail/newvalue":
						return obj.NewValue;
					default:
						return string.Empty;
				}
			}

        
        
        /// <summary>
        /// Trims the log before inserting. When the count of records that are neither ReadyToSync
        /// nor Executing has reached MAX_CHANGES, the oldest such records by LastUpdateSort are
        /// deleted, with each plugin told first.
        /// </summary>
        public void AddChanges(MasterChangesTable changes)
        {
            lock (mChangesLock)
            {
	            var whereClause = new WhereCondition();
	            whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.Status),
		            WhereCondition.TypeExpression.NotEqual, ((int) ChangesStatus.ReadyToSync).ToString());
			    whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.Status),
				    WhereCondition.TypeExpression.NotEqual, ((int) ChangesStatus.Executing).ToString());
	            int count = CoreManager.Instance.ServerDb.DbAccess.GetItemsCount<MasterChangesTable>(whereClause);

	            if (count >= MAX_CHANGES)
	            {
		            var allChanges = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<MasterChangesTable>()
			            .Where(i => i.Status != ((int) ChangesStatus.ReadyToSync) && i.Status != ((int) ChangesStatus.Executing)).OrderBy(j => j.LastUpdateSort);

		            // One more than the excess makes room for the new record: a count of 1000
		            // deletes 1 and a count of 1005 deletes 6.
		            int numToDelete = count - MAX_CHANGES + 1;
		            int deleted = 0;
		            foreach (var change in allChanges)
		            {
			            // The plugin is told before the row is deleted. Plugins that are not
			            // registered or not ISyncChangesPlugin are skipped, but the row is still
			            // deleted.
			            if (CoreManager.Instance.PluginHost.Plugins.ContainsKey(change.PluginType))
			            {
				            var plugin = CoreManager.Instance.PluginHost.Plugins[change.PluginType] as ISyncChangesPlugin;
				            if (plugin != null)
					            plugin.RemoveChanges(change);
			            }
			            CoreManager.Instance.ServerDb.DbAccess.Delete(change);
			            deleted++;
			            if (deleted >= numToDelete)
				            break;
		            }
	            }

	            CoreManager.Instance.ServerDb.DbAccess.Insert(changes);
                // Wakes the worker so a ReadyToSync insert is picked up at once. For any other
                // status the worker just finds nothing new to claim and waits again.
                mHasWorkHandle.Set();
            }
        }
        
        /// <summary>
        /// Batch form of AddChanges: trimming makes room for the whole list, then the list is saved
        /// in one call and the worker is signalled once.
        /// </summary>
        public void AddMultipleChanges(List<MasterChangesTable> multipleChanges)
        {
            lock (mChangesLock)
            {
	            var whereClause = new WhereCondition();
	            whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.Status),
		            WhereCondition.TypeExpression.NotEqual, ((int) ChangesStatus.ReadyToSync).ToString());
	            whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.Status),
		            WhereCondition.TypeExpression.NotEqual, ((int) ChangesStatus.Executing).ToString());
	            var count = CoreManager.Instance.ServerDb.DbAccess.GetItemsCount<MasterChangesTable>(whereClause);
	            
	            if (count >= MAX_CHANGES)
	            {
		            var allChanges = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<MasterChangesTable>()
			            .Where(i => i.Status != ((int) ChangesStatus.ReadyToSync) && i.Status != ((int) ChangesStatus.Executing)).OrderBy(j => j.LastUpdateSort);

		            // Makes room for every new record: a count of 1002 with 3 new records deletes
		            // 5.
		            var numToDelete = count - MAX_CHANGES + multipleChanges.Count;
		            var deleted = 0;
		            foreach (var change in allChanges)
		            {
			            if (CoreManager.Instance.PluginHost.Plugins.ContainsKey(change.PluginType))
			            {
				            var plugin = CoreManager.Instance.PluginHost.Plugins[change.PluginType] as ISyncChangesPlugin;
				            if (plugin != null)
					            plugin.RemoveChanges(change);
			            }
			            CoreManager.Instance.ServerDb.DbAccess.Delete(change);
			            deleted++;
			            if (deleted >= numToDelete)
				            break;
		            }
	            }

	            CoreManager.Instance.ServerDb.DbAccess.SaveItems(multipleChanges, true);
	            mHasWorkHandle.Set();
            }
        }
        
        /// <summary>
        /// Only a record set to ReadyToSync wakes the worker. Every update then republishes the
        /// unread-failed count, which queries the table while the lock is still held.
        /// </summary>
        public void UpdateChanges(MasterChangesTable changes)
        {
            lock(mChangesLock)
            {
                CoreManager.Instance.ServerDb.DbAccess.Update(changes);
                if (changes.Status == (int) ChangesStatus.ReadyToSync)
                    mHasWorkHandle.Set();
				NotifyNewChangeLogCount();
            }
        }
        
        /// <summary>
        /// Signals once per ready record, but the auto-reset event keeps only one pending wake. The
        /// count is published once after the loop.
        /// </summary>
        public void UpdateMultipleChanges(List<MasterChangesTable> multipleChanges)
        {
            lock (mChangesLock)
            {
                foreach (var change in multipleChanges)
                {
                    CoreManager.Instance.ServerDb.DbAccess.Update(change);
                    if (change.Status == (int) ChangesStatus.ReadyToSync)
                        mHasWorkHandle.Set();
                }
				NotifyNewChangeLogCount();
            }
        }

        /// <summary>
        /// Reads the matching rows first, because the delete returns only a number and each deleted
        /// record still has to be passed to its plugin. Statuses become their integer strings for
        /// the In filter. When nothing matches, nothing is deleted, no event is raised and 0 is
        /// returned.
        /// </summary>
        public int RemoveChangesByPluginAndStatus(string pluginType, IEnumerable<ChangesStatus> statusList)
        {
	        var value = 0;
	        lock (mChangesLock)
	        {
		        var whereClause = new WhereCondition();
		        whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.PluginType),
			        WhereCondition.TypeExpression.Equal, pluginType);
		        var astrStatus = statusList.Select(i => ((int) i).ToString());
		        whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.Status),
			        WhereCondition.TypeExpression.In, astrStatus);

		        var task = CoreManager.Instance.ServerDb.DbAccess.Query<MasterChangesTable>(whereClause);
		        if (task != null && task.Count > 0)
		        {
			        value = CoreManager.Instance.ServerDb.DbAccess.Delete<MasterChangesTable>(whereClause);
			        foreach (var changeInfo in task)
			        {
				        RemoveChangesInPlugin(changeInfo);
			        }
			        NotifyNewChangeLogCount();
		        }
	        }
	        return value;
        }
        
        /// <summary>
        /// Same as the plugin overload but across every plugin type.
        /// </summary>
        public int RemoveChangesByStatus(IEnumerable<ChangesStatus> statusList)
        {
	        var value = 0;
	        lock (mChangesLock)
	        {
		        var whereClause = new WhereCondition();
		        var astrStatus = statusList.Select(i => ((int) i).ToString());
		        whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.Status),
			        WhereCondition.TypeExpression.In, astrStatus);
		        var task = CoreManager.Instance.ServerDb.DbAccess.Query<MasterChangesTable>(whereClause);
		        if (task != null && task.Count > 0)
		        {
			        value = CoreManager.Instance.ServerDb.DbAccess.Delete<MasterChangesTable>(whereClause);
			        foreach (var changeInfo in task)
			        {
				        RemoveChangesInPlugin(changeInfo);
			        }
			        NotifyNewChangeLogCount();
		        }
	        }
	        return value;
        }
        
        
        /// <summary>
        /// Returns the data layer's delete result, or 0 when no record has this id. The plugin and
        /// the count listeners are told only when the record was found.
        /// </summary>
        public int RemoveChangesById(int objId)
        {
            var value = 0;
            lock (mChangesLock)
            {
                var changeInfo = CoreManager.Instance.ServerDb.DbAccess.Find<MasterChangesTable>(objId);
                if (changeInfo != null)
                {
	                value = CoreManager.Instance.ServerDb.DbAccess.Delete<MasterChangesTable>(objId);
	                RemoveChangesInPlugin(changeInfo);
	                NotifyNewChangeLogCount();
                }
            }
            return value;
        }

        /// <summary>
        /// Skips plugin types that are not registered and plugins that do not implement
        /// ISyncChangesPlugin.
        /// </summary>
        private void RemoveChangesInPlugin(MasterChangesTable changeInfo)
        {
	        if (CoreManager.Instance.PluginHost.Plugins.ContainsKey(changeInfo.PluginType))
	        {
		        var plugin = CoreManager.Instance.PluginHost.Plugins[changeInfo.PluginType] as ISyncChangesPlugin;
		        if (plugin != null)
			        plugin.RemoveChanges(changeInfo);
	        }
        }
        
        /// <summary>
        /// Does nothing while a thread exists. The stop flag is reset before the new thread starts
        /// so the thread does not exit at once.
        /// </summary>
        public void Start()
        {
            lock (mStartStopLock)
            {
                if (mThread == null)
                {
                    mIsStopWork = false;
                    mThread = new Thread(ThreadFunc);
                    mThread.Name = "Changes Manager Thread";
                    mThread.Start();
                }
            }
        }

        /// <summary>
        /// Order matters. The stop flag is set first, then sync plugins are asked to cancel so a
        /// running SyncChanges can return. The event is then set to release a worker blocked in
        /// WaitOne, and only after that is the thread joined; without the Set, Join would block for
        /// as long as no work arrives.
        /// </summary>
        public void Stop()
        {
            lock (mStartStopLock)
            {
                if (mThread != null)
                {
                    mIsStopWork = true;
                    if (CoreManager.Instance.PluginHost != null)
                    {
                        foreach (var item in CoreManager.Instance.PluginHost.Plugins)
                        {
                            if (item.Value is ISyncChangesPlugin)
                            {
                                ((ISyncChangesPlugin)item.Value).Cancel();
                            }
                        }
                    }
                    mHasWorkHandle.Set();
                    mThread.Join();
                    mThread = null;
                }
            }
        }

        /// <summary>
        /// Counts unread failed records, not all unread ones, and passes that count to the core
        /// manager's change notification.
        /// </summary>
        public void NotifyNewChangeLogCount()
        {
            ChangeLogCountUpdatedEventArgs args = new ChangeLogCountUpdatedEventArgs(this);
            args.NewCount = GetUnreadFailedChangesCount();
            CoreManager.Instance.NotifyChangeLogCountChanged(args);
        }

        /// <summary>
        /// Worker loop: it waits for the plugin host and builds its filter once. It then repeatedly
        /// claims one record and hands it to that record's plugin.
        /// </summary>
        private void ThreadFunc()
        {
            WhereCondition whereClause = null;
            while (!mIsStopWork)
            {
	            // Until the plugin host exists, the loop polls every 500 ms.
	            if (CoreManager.Instance.PluginHost != null)
                {
	                // Built lazily and kept for the thread's life. It matches records that are
	                // ReadyToSync, not being edited, and owned by one of the plugins the host
	                // reports as supported at this moment.
	                if (whereClause == null)
	                {
		                whereClause = new WhereCondition();
		                whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.Status),
			                WhereCondition.TypeExpression.Equal,
			                ((int) ChangesStatus.ReadyToSync).ToString());
		                whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.IsEditing),
			                WhereCondition.TypeExpression.Equal, "0");
        
		                var plugins = CoreManager.Instance.PluginHost.GetSupportedCorePlugins();
		                // With no supported plugins the loop ends and the thread exits.
		                if (plugins.Count <= 0)
			                break;

		                var strPluginTypes = plugins.Select(i => i.Name);
		                whereClause.AddWhere(MembersOf<MasterChangesTable>.GetName(x => x.PluginType),
			                WhereCondition.TypeExpression.In, strPluginTypes);
	                }

	                var iChangesCount = 0;
	                lock (mChangesLock)
	                {
		                iChangesCount = CoreManager.Instance.ServerDb.DbAccess.GetItemsCount<MasterChangesTable>(whereClause);
	                }
	                // Blocks only when nothing matches; when work exists the loop goes straight to
	                // claiming.
	                if (iChangesCount <= 0)
	                {
		                mHasWorkHandle.WaitOne();
	                }

	                // Stop sets the event to end the wait, so the flag must be checked before any
	                // work.
	                if (mIsStopWork)
		                break;
                    
	                MasterChangesTable item = null;
	                lock (mChangesLock)
	                {
		                // Find and the status change happen under one lock. A concurrent
		                // StartEditing accepts only ReadyToSync or Failed, so it cannot claim the
		                // record once it is Executing.
		                item = CoreManager.Instance.ServerDb.DbAccess.Find<MasterChangesTable>(whereClause);
		                if (item != null)
		                {
			                item.Status = (int) ChangesStatus.Executing;
			                CoreManager.Instance.ServerDb.DbAccess.Update(item);
		                }

		                // Re-arms the event while ReadyToSync records remain, since the wake this
		                // loop consumed would otherwise be lost and the next WaitOne could block
		                // with work queued.
		                if (GetPendingChangesCount() > 0)
		                {
			                mHasWorkHandle.Set();
		                }
	                }

					if (mIsStopWork)
		                break;

	                // SyncChanges runs outside the lock so adds, updates and edits are not blocked
	                // during a sync.
	                if (item != null)
	                {
		                if (CoreManager.Instance.PluginHost.Plugins.ContainsKey(item.PluginType))
		                {
			                ISyncChangesPlugin syncProvider =
				                CoreManager.Instance.PluginHost.Plugins[item.PluginType] as ISyncChangesPlugin;
			                if (syncProvider != null)
				                syncProvider.SyncChanges(item);
		                }
						if (mIsStopWork)
							return;
	                }
                }
                else
                    Thread.Sleep(500);
            }
        }
    }
}
