/*
 * Base for a plugin's sync controller. Subclasses implement SyncChanges and RemoveChanges and call
 * SyncAction, which runs a per-change ISyncChangesController and blocks until it signals. Each
 * running controller is tracked in a shared list so that Cancel can reach it from another thread,
 * and the list itself is the lock for every access.
 */
using VELSANIA.Core.Database;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.ResourcesData.Model;
using System.Collections.Generic;

namespace VELSANIA.Core.Main.ChangeLog
{
    public abstract class BasePluginSyncChangesController
    {
        protected List<ISyncChangesController> mOnGoingSyncChangesController;

        public BasePluginSyncChangesController()
        {
            mOnGoingSyncChangesController = new List<ISyncChangesController>();
        }

        public abstract void SyncChanges(MasterChangesTable changesInfo);
        public abstract void RemoveChanges(MasterChangesTable changesInfo);
        public abstract object GetPluginSyncChangesInfo();

        /// <summary>
        /// Deletes every row of the given changes table whose ChangeId equals changeId, through the
        /// server database.
        /// </summary>
        protected void RemoveChangesInTable<TObjKvChangesTable>(string changeId) where TObjKvChangesTable : BaseObjKvChangesTable, new()
        {
            var whereCondition = new WhereCondition();
            whereCondition.AddWhere(MembersOf<TObjKvChangesTable>.GetName(x => x.ChangeId), WhereCondition.TypeExpression.Equal, changeId);
            CoreManager.Instance.ServerDb.DbAccess.Delete<TObjKvChangesTable>(whereCondition);
        }

        /// <summary>
        /// This holds the lock while cancelling, so SyncAction cannot add or remove entries during
        /// the loop.
        /// </summary>
        public void Cancel()
        {
            lock (mOnGoingSyncChangesController)
            {
                foreach (var controller in mOnGoingSyncChangesController)
                {
                    controller.Cancel();
                }
            }
        }

        /// <summary>
        /// The controller is registered before it starts, so a Cancel issued during the wait
        /// reaches it. The calling thread blocks on WaitOne until the controller sets its handle,
        /// either on completion or on cancel, and the controller is then unregistered.
        /// </summary>
        protected void SyncAction(ISyncChangesController controller, MasterChangesTable changesInfo)
        {
            lock (mOnGoingSyncChangesController)
            {
                mOnGoingSyncChangesController.Add(controller);
            }

            var waitHandle = controller.SyncChanges(changesInfo);
            waitHandle.WaitOne();

            lock (mOnGoingSyncChangesController)
            {
                mOnGoingSyncChangesController.Remove(controller);
            }
        }
    }
}
