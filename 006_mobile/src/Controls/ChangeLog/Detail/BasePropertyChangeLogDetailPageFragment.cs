/*
 * Property-based counterpart of the key-value detail fragment. It holds grouped property data and
 * turns each group into a ChangeLogPropertyDetailPageItem section on the UI thread. It also keeps
 * that list across fragment re-creation through the managed-object store. Only GroupData is saved:
 * its store id goes into the bundle under "GroupDataSavedId" and is read back in OnCreate before
 * the data is restored.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.Main.ChangeLog.Detail;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.Main.ChangeLog.Detail
{
	public abstract class BasePropertyChangeLogDetailPageFragment : BaseChangeLogDetailPageFragment
	{
		private List<ChangeLogDetailPropertyGroupData> mGroupData;
		public List<ChangeLogDetailPropertyGroupData> GroupData
		{
			get
			{
				return mGroupData;
			}
			set
			{
				// Reference equality: setting the same list instance again does not refresh the
				// adapter.
				if (mGroupData != value)
				{
					mGroupData = value;
					UpdateUiGroupData();
				}
			}
		}

		protected int GroupDataSavedId { get; set; }

        protected virtual void UpdateUiGroupData()
        {
            // Adapter changes are posted to the UI thread whatever thread sets GroupData.
            RunOnUiThread(() =>
            {
                // With null GroupData the existing adapter items stay as they are.
                if (GroupData != null)
                {
                    List<IListItem> listItems = new List<IListItem>();
                    foreach (var detailGroup in GroupData)
                    {
                        var listGroup = new ChangeLogPropertyDetailPageItem(detailGroup.Category, detailGroup.PropertyList);
                        listItems.Add(listGroup);
                    }
                    AdapterItems = listItems;
                }
            });
        }

        public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			// The previous id is passed back in and the returned id is kept for the next save.
			GroupDataSavedId = this.SaveManagedObject(outState, GroupData, GroupDataSavedId);
			outState.PutInt("GroupDataSavedId", GroupDataSavedId);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			if (savedInstanceState != null)
			{
				GroupDataSavedId = savedInstanceState.GetInt("GroupDataSavedId");
				// Restoring through the property setter rebuilds the sections when the restored
				// list differs from the current one.
				GroupData = (List<ChangeLogDetailPropertyGroupData>)this.RestoreManagedData(savedInstanceState, GroupDataSavedId);
			}

		}
		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		protected void UpdateKeyValuesTable(string newValue, string newDisplay)
		{
			
		}
	}
}
