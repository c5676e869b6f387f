/*
 * Right-side options menu for the change-log summary screen. InitializeOptionsMenu builds a single
 * section whose rows come from CreateOptionsMenu. Each row click is forwarded to the parent
 * IChangeLogSummaryFragment, after which the current activity's RightMenu.ShowAbove is called. The
 * Remove row is listed only while IsEmpty is false. Changing IsEmpty rebuilds the rows and
 * refreshes the adapter, but only while the fragment is resumed.
 */
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.Main;

using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main.RightMenu;


namespace VELSANIA.UI.Main.ChangeLog.Summary
{
	public class ChangeLogSummaryRightMenuFragment : BaseRightMenuFragment<RightMenuViewType>
	{
        private IChangeLogSummaryFragment mParent;
		private RightMenuItem<Options> mListItem;
        
        /// <summary>
        /// Built this way, mParent stays null, so row clicks are ignored.
        /// </summary>
        public ChangeLogSummaryRightMenuFragment()
        {
        }

        public ChangeLogSummaryRightMenuFragment(IChangeLogSummaryFragment parent)
        {
            mParent = parent;
        }

        /// <summary>
        /// Starts as true, so the Remove row stays hidden until IsEmpty is set to false.
        /// </summary>
        private bool mIsEmpty = true;
		public bool IsEmpty
		{
			get
			{
				return mIsEmpty;
			}
			set
			{
				// Setting the same value again does not rebuild the menu.
				if (mIsEmpty != value)
				{
					mIsEmpty = value;
					UpdateUiIsEmpty();
				}
			}
		}

        protected virtual void UpdateUiIsEmpty()
        {
            RunOnUiThread(() =>
            {
				// A change made while not resumed is not pushed into mListItem here. The stored
				// flag is still read the next time CreateOptionsMenu runs.
				if (IsResumed)
				{
					if (mListItem != null)
					{
                        // ToList runs the iterator now, so the current IsEmpty value decides
                        // whether Remove is listed.
                        mListItem.Items = CreateOptionsMenu().ToList();
					}

					if (mAdapter != null)
					{
						mAdapter.NotifyDataSetChanged();
					}
				}
            });
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnSaveInstanceState(Bundle bundle)
        {
            base.OnSaveInstanceState(bundle);
        }

		protected override void InitializeOptionsMenu()
		{
			mListItem = new RightMenuItem<Options>();
			mListItem.Header = Strings.RightMenu_Header_Options;
			// The click handler is attached to the new item each time the menu is initialized.
			mListItem.RowClicked += HandleRowClicked;

            mListItem.Items = CreateOptionsMenu().ToList();

			var list = new List<IListItem>();
			list.Add(mListItem);
			ListItems = list;
		}

		private enum Options
		{
			SelectKeyValues,
            SortKeyValues,
            Refresh,
            SearchField,
			Remove
		}

        /// <summary>
        /// Rows are yielded in menu order: select, sort, refresh, search, then remove. For example,
        /// IsEmpty false gives five rows and true gives four.
        /// </summary>
        private IEnumerable<RightMenuRowInfo<Options>> CreateOptionsMenu()
        {
            yield return new RightMenuRowInfo<Options>
			{
                LeftIconResId = Resource.Drawable.ic_menu_keyvalues_select,
                Text = Strings.RightMenu_KeyInfo_Option_SelectKV,
                Value = Options.SelectKeyValues
			};

			yield return new RightMenuRowInfo<Options>
			{
                LeftIconResId = Resource.Drawable.ic_menu_keyvalues_reorder,
                Text = Strings.RightMenu_KeyInfo_Option_SortKV,
                Value = Options.SortKeyValues
			};

			yield return new RightMenuRowInfo<Options>()
			{
				LeftIconResId = Resource.Drawable.ic_menu_refresh,
				Text = Strings.RightMenu_Option_Refresh,
				Value = Options.Refresh
			};

			yield return new RightMenuRowInfo<Options>()
			{
				LeftIconResId = Resource.Drawable.ic_menu_search,
				Text = Strings.RightMenu_Option_SearchCriteria,
				Value = Options.SearchField
			};

			// IsEmpty is read when enumeration reaches this point, not when the method is called.
			if (!IsEmpty)
			{
				yield return new RightMenuRowInfo<Options>()
				{
					LeftIconResId = Resource.Drawable.ic_menu_remove,
					Text = Strings.RightMenu_Option_Remove,
					Value = Options.Remove
				};
			}
		}

        private void HandleRowClicked(object sender, ListItemRowClickEventArgs<RightMenuRowInfo<Options>> e)
        {
			// Without a parent the click is dropped and ShowAbove is not called.
			if (mParent == null)
				return;

			// Each enum member has its own branch calling the matching parent action.
			switch (e.RowData.Value)
			{
				case Options.SelectKeyValues:
                    mParent.ShowSelectKeyValues();
                    break;

				case Options.SortKeyValues:
                    mParent.ShowReorderKeyValues();
					break;

				case Options.Refresh:
                    mParent.RefreshData();
                    break;

                case Options.SearchField:
                    mParent.ShowFilterColumnSelection();
                    break;

				case Options.Remove:
                    mParent.Remove();
					break;
			}

			// Runs after every forwarded click, whichever option was chosen.
			AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
		}
	}
}
