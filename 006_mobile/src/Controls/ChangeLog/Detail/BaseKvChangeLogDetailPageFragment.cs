/*
 * Keeps a key-value change-log detail page's grouped data in step with its list adapter, and
 * carries that data across fragment re-creation. Assigning a different list to GroupData rebuilds
 * AdapterItems on the UI thread, with one ChangeLogKvDetailPageItem section per group, and
 * OnResume does the same rebuild. GroupData and KeyValues are saved through the managed-object
 * store under ids written into the bundle. OnCreate reads those ids back before restoring the
 * data, and OnDestroy releases both ids.
 */
using System.Collections.Generic;
using System.Linq;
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
	public abstract class BaseKvChangeLogDetailPageFragment : BaseChangeLogDetailPageFragment
	{
		private List<ChangeLogDetailKvGroupData> mGroupData;
		public List<ChangeLogDetailKvGroupData> GroupData
		{
			get
			{
				return mGroupData;
			}
			set
			{
				// This is a reference comparison, so assigning the same list instance again does
				// not rebuild the UI. Edits made inside that list only show after
				// UpdateUiGroupData or OnResume runs.
				if (mGroupData != value)
				{
					mGroupData = value;
					UpdateUiGroupData();
				}
			}
		}

		public IEnumerable<ObjKeyValuesView> KeyValues { get; protected set; }

		protected int KeyValuesSavedId { get; set; }
		protected int GroupDataSavedId { get; set; }

		protected virtual void UpdateUiGroupData()
		{
            RunOnUiThread(() =>
            {
			        // A null GroupData leaves the current AdapterItems untouched.
			        if (GroupData != null)
			        {
				        List<IListItem> listItems = new List<IListItem>();
				        foreach(var detailGroup in GroupData)
				        {
					        var listGroup = new ChangeLogKvDetailPageItem(detailGroup.Category, detailGroup.Keyvalues);
					        listItems.Add(listGroup);
				        }
				        AdapterItems = listItems;
			        }
            });
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			// The returned id is stored so that the next save passes it back in and OnDestroy can
			// release it.
			GroupDataSavedId = this.SaveManagedObject(outState, GroupData, GroupDataSavedId);
			outState.PutInt("GroupDataSavedId", GroupDataSavedId);
			KeyValuesSavedId = this.SaveManagedObject(outState, KeyValues, KeyValuesSavedId);
			outState.PutInt("KeyValuesSavedId", KeyValuesSavedId);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			if (savedInstanceState != null)
			{
				GroupDataSavedId = savedInstanceState.GetInt("GroupDataSavedId");
				// Assigning through the property rebuilds the adapter when the restored list is a
				// different instance.
				GroupData = (List<ChangeLogDetailKvGroupData>)this.RestoreManagedData(savedInstanceState, GroupDataSavedId);
				KeyValuesSavedId = savedInstanceState.GetInt("KeyValuesSavedId");
				KeyValues = (IEnumerable<ObjKeyValuesView>)this.RestoreManagedData(savedInstanceState, KeyValuesSavedId);
			}

		}
		public override void OnDestroy()
		{
			base.OnDestroy();
            this.FragmentsManagedDataManager.UnregisterUsage(GroupDataSavedId);
            this.FragmentsManagedDataManager.UnregisterUsage(KeyValuesSavedId);
		}
		public override void OnResume()
		{
			base.OnResume();
            UpdateUiGroupData();
		}

		protected void UpdateKeyValuesTable(string newValue, string newDisplay)
		{
			// Only the first entry is updated, and an empty sequence leaves everything as it is. A
			// null KeyValues makes FirstOrDefault throw.
			var keyValue = KeyValues.FirstOrDefault();
			if (keyValue != null)
			{
				keyValue.Value = newValue;
				keyValue.Display = newDisplay;
			}
		}
	}
}
