/*
 * Base class for right-side menu fragments that show a list of IListItem sections. Whenever
 * ListItems changes, and again on every resume, the items are copied into the adapter on the UI
 * thread. InitializeOptionsMenu is left to subclasses and runs once the adapter exists. An enabled
 * flag can be set at any time and is forwarded to the adapter.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.Main.RightMenu
{
	public abstract class BaseRightMenuFragment<TViewType> : BaseMenuFragment
	{
		#region Private Member Variables

		bool mIsEnabled = true;

		#endregion

		#region Protected Controls

		protected ListView mListView;

		protected BaseListAdapter<TViewType> mAdapter;

		#endregion

		#region Public Properties

		List<IListItem> mListItems;

		public List<IListItem> ListItems
		{
			get { return mListItems; }
			set
			{
				if (mListItems != value)
				{
					mListItems = value;
					UpdateUiListItems();
				}
			}
		}

		/// <summary>
		/// A value set before OnCreateView is only stored; OnCreateView applies it to the new
		/// adapter as AllItemsEnabled.
		/// </summary>
		public bool IsEnabled
		{
			get { return mIsEnabled; }
			set
			{
				if (mIsEnabled != value)
				{
					mIsEnabled = value;
					if (mAdapter != null)
					{
						mAdapter.Enabled = value;
					}
				}
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Runs only when the fragment is resumed and the adapter exists; items assigned at other
		/// times are applied by the call in OnResume. A null ListItems leaves the adapter empty.
		/// </summary>
		void UpdateUiListItems()
		{
			RunOnUiThread(() =>
				{
					if (IsResumed && mAdapter != null)
					{
						mAdapter.Datas.Clear();
						if (ListItems != null)
						{
							mAdapter.Datas.AddRange(ListItems);
						}

						mAdapter.NotifyDataSetChanged();
					}
				});
		}

		#endregion

		public BaseRightMenuFragment()
		{
		}

		#region Base Class Overrides

		public override void OnCreate(Bundle p0)
		{
			base.OnCreate(p0);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
		{
			View v = inflater.Inflate(Resource.Layout.right_menu, null, false);
			mListView = v.FindViewById<ListView>(Resource.Id.RightMenu_ListView);
			mListView.ChoiceMode = ChoiceMode.Single;
			mAdapter = new BaseListAdapter<TViewType>(Activity);
			mAdapter.AllItemsEnabled = mIsEnabled;

			// Called after the adapter is built and before it is attached to the list, so a
			// subclass can already use mAdapter here.
			InitializeOptionsMenu();

			mListView.Adapter = mAdapter;
			return v;
		}

		public override void OnResume()
		{
			base.OnResume();

			UpdateUiListItems();
		}

		public override void OnPause()
		{
			base.OnPause();
		}

		#endregion

		#region Protected Methods

		protected abstract void InitializeOptionsMenu();

		protected void NotifyDataSetChanged()
		{
			RunOnUiThread(() =>
				{
					if (IsResumed && mAdapter != null)
					{
						mAdapter.NotifyDataSetChanged();
					}
				});
		}

		#endregion
	}
}
