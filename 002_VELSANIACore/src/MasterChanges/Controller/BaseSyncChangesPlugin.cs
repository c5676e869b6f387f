/*
 * Base for a plugin that syncs change log rows. It forwards SyncChanges, RemoveChanges,
 * GetPluginSyncChangesInfo and Cancel to a controller that the subclass must assign. Subclasses
 * also supply the text for a change's type and sub-type.
 */
using Common.Helper;
using VELSANIA.Core.Database;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.Main.ChangeLog
{
    public abstract class BaseSyncChangesPlugin : BasePlugin, ISyncChangesPlugin
    {
        /// <summary>
        /// The first three forwarding methods require this to be set by the subclass. Cancel alone
        /// checks it for null.
        /// </summary>
        protected BasePluginSyncChangesController mSyncChangesController;

        public BaseSyncChangesPlugin()
        {
        }

        public abstract string GetSyncChangesType(int type);
        public abstract string GetChangeType(int type, string subType, object pluginInfos);

        public void SyncChanges(MasterChangesTable changesInfo)
        {
            // Runs on the caller's thread, and any blocking is up to the controller.
            mSyncChangesController.SyncChanges(changesInfo);
        }

        public void RemoveChanges(MasterChangesTable changesInfo)
        {
            mSyncChangesController.RemoveChanges(changesInfo);
        }

        public object GetPluginSyncChangesInfo()
        {
            return mSyncChangesController.GetPluginSyncChangesInfo();
        }

        public void Cancel()
        {
            if (mSyncChangesController != null)
            {
                mSyncChangesController.Cancel();
            }
        }
    }
}
