/*
 * Turns one change record (MasterChangesTable) into grouped key-value sections for the detail
 * display. ParseData picks a layout from the record's Status: Failed gets General, Changes Info
 * and Error groups, while Pending and every other status get General and Changes Info. Each group
 * is built by asking a subclass for its list of BaseChangeLogKv items, calling Initialize on each
 * item with the stored record, and labelling the group with a category string. The record and
 * context are fixed at construction, and subclasses only supply the three abstract lists.
 */
using System.Collections.Generic;
using Android.Content;
using VELSANIA.Core.Main.ChangeLog;

namespace VELSANIA.UI.Main.ChangeLog.Detail
{
    public abstract class BaseChangeLogDetailKvParser
    {
        /// <summary>
        /// Not read in this class; it is kept for subclasses, for example when building their
        /// key-value lists.
        /// </summary>
        protected Context mContext;
        protected MasterChangesTable mData;

        public BaseChangeLogDetailKvParser(Context context, MasterChangesTable data)
        {
            mContext = context;
            mData = data;
        }

        public virtual List<ChangeLogDetailKvGroupData> ParseData()
        {
            List<ChangeLogDetailKvGroupData> gData = null;

            // Status is stored as a number and cast here. Any value that matches no named case, as
            // well as Queued and Working, falls through to the default layout.
            switch ((ChangesStatus)mData.Status)
            {
                case ChangesStatus.Failed:
                    {
                        gData = CreateFailedGroupDisplay();
                        break;
                    }
                case ChangesStatus.Pending:
                    {
                        gData = CreatePendingGroupDisplay();
                        break;
                    }
                case ChangesStatus.Queued:
                case ChangesStatus.Working:
                default:
                    {
                        gData = CreateDefaultGroupDisplay();
                        break;
                    }
            }

            return gData;
        }

        /// <summary>
        /// The only layout that includes the Error group, so GetErrorSectionChangeLogKvs is called
        /// only for failed records.
        /// </summary>
        private List<ChangeLogDetailKvGroupData> CreateFailedGroupDisplay()
        {
            List<ChangeLogDetailKvGroupData> gData = new List<ChangeLogDetailKvGroupData>();

            gData.Add(CreateGeneralSection());
            gData.Add(CreateChangesInfoSection());
            gData.Add(CreateErrorSection());

            return gData;
        }

        private List<ChangeLogDetailKvGroupData> CreatePendingGroupDisplay()
        {
            List<ChangeLogDetailKvGroupData> gData = new List<ChangeLogDetailKvGroupData>();

            gData.Add(CreateGeneralSection());
            gData.Add(CreateChangesInfoSection());

            return gData;
        }

        /// <summary>
        /// Builds the same two groups as the Pending layout. It is kept separate so the two layouts
        /// can diverge.
        /// </summary>
        private List<ChangeLogDetailKvGroupData> CreateDefaultGroupDisplay()
        {
            List<ChangeLogDetailKvGroupData> gData = new List<ChangeLogDetailKvGroupData>();

            gData.Add(CreateGeneralSection());
            gData.Add(CreateChangesInfoSection());

            return gData;
        }

        /**
		 * Called by the child class to get the lists
		 * of keyvalues
		 */
        protected abstract List<BaseChangeLogKv> GetGeneralSectionChangeLogKvs();
        protected abstract List<BaseChangeLogKv> GetChangesInfoSectionChangeLogKvs();
        protected abstract List<BaseChangeLogKv> GetErrorSectionChangeLogKvs();

        /**
		 * Grabs the lists of keyvalues, initializes them with the 
		 * data and creates the group display structure
		 */
        protected virtual ChangeLogDetailKvGroupData CreateGeneralSection()
        {
            ChangeLogDetailKvGroupData gData = new ChangeLogDetailKvGroupData();

            // The empty list is replaced on the next line by the subclass's list. That returned
            // list is the one initialized and stored in the group.
            List<BaseChangeLogKv> kvs = new List<BaseChangeLogKv>();
            kvs = GetGeneralSectionChangeLogKvs();
            // The subclass must return a non-null list, because a foreach over null throws. Each
            // item is initialized against mData before the group is handed out.
            foreach (BaseChangeLogKv kv in kvs)
            {
                kv.Initialize(mData);
            }

            gData.Category = VELSANIA.Core.Resources.Strings.Strings.ChangeLogPropertyCategory_General;
            gData.Keyvalues = kvs;
            return gData;
        }

        /**
		 * Grabs the lists of keyvalues, initializes them with the 
		 * data and creates the group display structure
		 */
        protected virtual ChangeLogDetailKvGroupData CreateChangesInfoSection()
        {
            ChangeLogDetailKvGroupData gData = new ChangeLogDetailKvGroupData();

            List<BaseChangeLogKv> kvs = new List<BaseChangeLogKv>();
            kvs = GetChangesInfoSectionChangeLogKvs();
            foreach (BaseChangeLogKv kv in kvs)
            {
                kv.Initialize(mData);
            }

            gData.Category = VELSANIA.Core.Resources.Strings.Strings.ChangeLogPropertyCategory_ChangesInfo;
            gData.Keyvalues = kvs;

            return gData;
        }

        /**
		 * Grabs the lists of keyvalues, initializes them with the 
		 * data and creates the group display structure
		 */
        protected virtual ChangeLogDetailKvGroupData CreateErrorSection()
        {
            // Reached only from CreateFailedGroupDisplay.
            ChangeLogDetailKvGroupData gData = new ChangeLogDetailKvGroupData();

            List<BaseChangeLogKv> kvs = new List<BaseChangeLogKv>();
            kvs = GetErrorSectionChangeLogKvs();
            foreach (BaseChangeLogKv kv in kvs)
            {
                kv.Initialize(mData);
            }

            gData.Category = VELSANIA.Core.Resources.Strings.Strings.ChangeLogPropertyCategory_Error;
            gData.Keyvalues = kvs;
            return gData;
        }
    }

    /// <summary>
    /// Holds one display section: a category title and its key-value rows. Both fields start
    /// non-null, as an empty string and an empty list, so a group built without data can still be
    /// read.
    /// </summary>
    public class ChangeLogDetailKvGroupData
    {
        public string Category;
        public List<BaseChangeLogKv> Keyvalues;

        public ChangeLogDetailKvGroupData()
        {
            Category = string.Empty;
            Keyvalues = new List<BaseChangeLogKv>();
        }
    }
}
