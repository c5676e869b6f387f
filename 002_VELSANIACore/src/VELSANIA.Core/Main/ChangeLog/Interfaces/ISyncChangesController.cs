using System.Threading;

namespace VELSANIA.Core.Main.ChangeLog
{
    // ISyncChangesController 
    // 1) Synchornize Change List into the Target Device
    // 2) Remove Change List from the Target Device
    public interface ISyncChangesController
    {
        // return wait handle for synchronization
        WaitHandle SyncChanges(MasterChangesTable changesInfo);

        /// <summary>
        /// The WaitHandle returned by SyncChanges is the only completion signal here; Cancel
        /// returns nothing.
        /// </summary>
        void Cancel();
    }
}
