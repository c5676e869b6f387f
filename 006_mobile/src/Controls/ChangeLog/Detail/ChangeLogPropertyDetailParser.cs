/*
 * Turns a MasterChangesTable record into titled sections of change-log properties for the property
 * detail page. ParseData chooses a layout from the record's Status. Failed gets General, Changes
 * Info and Error sections; Pending and every other status get General and Changes Info. Subclasses
 * supply the properties of each section through the three abstract getters. Each section builder
 * calls Initialize on every property with the stored record before giving the section its header
 * text.
 */
using System.Collections.Generic;
using Android.Content;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Main.ChangeLog.Detail
{
	/// <summary>
	/// Subclasses choose which properties make up each section; this base class decides which
	/// sections appear and fills them from mData.
	/// </summary>
	public abstract class BaseChangeLogDetailPropertyParser
    {
        protected Context mContext;
        protected MasterChangesTable mData;

        /// <summary>
        /// The returned list becomes the section's PropertyList as-is. A null list would throw in
        /// the section builder's foreach.
        /// </summary>
        protected abstract List<BaseChangeLogProperty> GetGeneralSectionChangeLogProperty();
        protected abstract List<BaseChangeLogProperty> GetChangesInfoSectionChangeLogProperty();
        protected abstract List<BaseChangeLogProperty> GetErrorSectionChangeLogProperty();

        /// <summary>
        /// The record is only read later, in ParseData and the section builders. A null data
        /// argument therefore fails there, not here.
        /// </summary>
        public BaseChangeLogDetailPropertyParser(Context context, MasterChangesTable data)
        {
            mContext = context;
            mData = data;
        }
        public virtual List<ChangeLogDetailPropertyGroupData> ParseData()
        {
            List<ChangeLogDetailPropertyGroupData> datas = null;

            // Status is cast straight to the enum; values outside the named members go to the
            // default branch.
            switch ((ChangesStatus)mData.Status)
            {
                case ChangesStatus.Failed:
                    datas = CreateFailedGroupDisplay();
                    break;
                case ChangesStatus.Pending:
                    datas = CreatePendingGroupDisplay();
                    break;
                case ChangesStatus.Completed:
                // Completed and Retrying get the same two sections as Pending; only Failed adds
                // the error section.
                case ChangesStatus.Retrying:
                default:
                    datas = CreateDefaultGroupDisplay();
                    break;
            }

            return datas;
        }

        private List<ChangeLogDetailPropertyGroupData> CreateFailedGroupDisplay()
        {
            List<ChangeLogDetailPropertyGroupData> datas = new List<ChangeLogDetailPropertyGroupData>();
            datas.Add(CreateGeneralSection());
            datas.Add(CreateChangesInfoSection());
            // The error section always comes last, after General and Changes Info.
            datas.Add(CreateErrorSection());
            return datas;
        }
        private List<ChangeLogDetailPropertyGroupData> CreatePendingGroupDisplay()
        {
            List<ChangeLogDetailPropertyGroupData> datas = new List<ChangeLogDetailPropertyGroupData>();
            datas.Add(CreateGeneralSection());
            datas.Add(CreateChangesInfoSection());
            return datas;
        }
        private List<ChangeLogDetailPropertyGroupData> CreateDefaultGroupDisplay()
        {
            List<ChangeLogDetailPropertyGroupData> datas = new List<ChangeLogDetailPropertyGroupData>();
            datas.Add(CreateGeneralSection());
            datas.Add(CreateChangesInfoSection());
            return datas;
        }

		protected virtual ChangeLogDetailPropertyGroupData CreateGeneralSection()
		{
			ChangeLogDetailPropertyGroupData data = new ChangeLogDetailPropertyGroupData();

            List<BaseChangeLogProperty> generalSection = new List<BaseChangeLogProperty>();
            generalSection = GetGeneralSectionChangeLogProperty();

			foreach (var r in generalSection)
			{
				// Every property in a section is initialized from the same record before the
				// section is handed to the page.
				r.Initialize(mData);
			}

			// This Category becomes the section's header text when the fragment builds a
			// ChangeLogPropertyDetailPageItem from the group.
			data.Category = Strings.ChangeLogPropertyCategory_General;
			data.PropertyList = generalSection;

			return data;
		}
		protected virtual ChangeLogDetailPropertyGroupData CreateChangesInfoSection()
		{
			ChangeLogDetailPropertyGroupData data = new ChangeLogDetailPropertyGroupData();

            List<BaseChangeLogProperty> changesInfoSection = new List<BaseChangeLogProperty>();
            changesInfoSection = GetChangesInfoSectionChangeLogProperty();

			foreach (var r in changesInfoSection)
			{
				r.Initialize(mData);
			}

			// Same steps as the general section, with the Changes Info header.
			data.Category = Strings.ChangeLogPropertyCategory_ChangesInfo;
			data.PropertyList = changesInfoSection;

			return data;
		}
		protected virtual ChangeLogDetailPropertyGroupData CreateErrorSection()
		{
			ChangeLogDetailPropertyGroupData data = new ChangeLogDetailPropertyGroupData();

            List<BaseChangeLogProperty> errorSection = new List<BaseChangeLogProperty>();
            errorSection = GetErrorSectionChangeLogProperty();

			foreach (var r in errorSection)
			{
				r.Initialize(mData);
			}

			// Only reached for failed records, through CreateFailedGroupDisplay.
			data.Category = Strings.ChangeLogPropertyCategory_Error;
			data.PropertyList = errorSection;

			return data;
		}
	}
	
	/// <summary>
	/// One section of the property detail page: its header text and the properties listed under it.
	/// </summary>
	public class ChangeLogDetailPropertyGroupData
	{
		public string Category;
        public List<BaseChangeLogProperty> PropertyList;

        public ChangeLogDetailPropertyGroupData()
        {
            // Defaults are empty rather than null, so a group that is never filled can still be
            // iterated and shown as an empty section.
            Category = string.Empty;
            PropertyList = new List<BaseChangeLogProperty>();
        }
	}
}
