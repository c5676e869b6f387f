/*
 * Plugin contract that syncs or removes a MasterChangesTable, supports cancelling, and maps
 * integer type codes to change-type strings.
 */
namespace VELSANIA.Core.Main.ChangeLog
{
    public interface ISyncChangesPlugin
    {
        void SyncChanges(MasterChangesTable changesInfo);

        void RemoveChanges(MasterChangesTable changesInfo);

        object GetPluginSyncChangesInfo();

        void Cancel();

        string GetSyncChangesType(int type);

        string GetChangeType(int type, string subType, object pluginInfos);
    }
}
