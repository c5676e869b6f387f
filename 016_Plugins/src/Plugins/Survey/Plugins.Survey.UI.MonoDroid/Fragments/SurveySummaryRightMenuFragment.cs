/*
 * Builds the right-hand sliding menu for the survey summary screen. It has a fixed options section
 * whose clicks call into the parent summary fragment, plus a section with one show-pen toggle,
 * added only when CoreManager reports IsBDPigApp. ShowPen is state shared between that toggle row
 * and outside code. Setting it updates the row, refreshes the list and raises
 * RightMenuShowPenSwitchValueChanged, and toggling the row sets it in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.OS;

using VELSANIA.Core;
using VELSANIA.UI;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main.RightMenu;

using VELSANIA.Core.Resources.Strings;

using android.slidingmenu.lib;


namespace VELSANIA.Plugins.Survey.UI
{
    public class SurveySummaryRightMenuFragment
        : BaseRightMenuFragment<SurveySummaryRightMenuViewType>
	{
	    /// <summary>
	    /// Raised with the new value only when ShowPen actually changes, whether the change comes
	    /// from the toggle row or from code.
	    /// </summary>
	    public event Action<bool> RightMenuShowPenSwitchValueChanged;

	    /// <summary>
	    /// The first three values belong to the options rows; ShowPen belongs to the toggle row.
	    /// </summary>
	    private enum Options
	    {
	        KeyValues,
	        Sorting,
	        Refresh,
	        ShowPen
	    }

	    private SurveySummaryFragment mParent;

        public SurveySummaryRightMenuFragment()
	    {
	        
	    }

        public SurveySummaryRightMenuFragment(SurveySummaryFragment parent)
	    {
	        mParent = parent;
	    }

        /// <summary>
        /// Created in CreateOptionsMenu2 so the ShowPen setter can keep its check state in sync. It
        /// stays null when the app is not IsBDPigApp.
        /// </summary>
        private RightMenuRowToggleInfo<Options> mShowPenRow;
        private bool mShowPen;
        public bool ShowPen
        {
            get { return mShowPen; }
            set
            {
                // When the toggle row sets ShowPen, the row is already checked. Writing IsChecked
                // again is harmless, and this guard raises the event only once per real change.
                if (mShowPen != value)
                {
                    mShowPen = value;

                    if (mShowPenRow != null)
                    {
                        mShowPenRow.IsChecked = mShowPen;
                    }

                    NotifyDataSetChanged();

                    if (RightMenuShowPenSwitchValueChanged != null)
                    {
                        RightMenuShowPenSwitchValueChanged(ShowPen);
                    }
                }
            }
        }

	    public override void OnCreate(Bundle p0)
	    {
	        base.OnCreate(p0);
	    }

	    public override void OnDestroy()
	    {
	        base.OnDestroy();
	    }

	    private class SurveyRightMenuToggleItem
	        : RightMenuToggleItem<Options>
	    {
	        public override int GetHeaderViewType()
	        {
	            return (int)SurveySummaryRightMenuViewType.Header;
	        }

	        public override int GetItemViewType(int position)
	        {
	            return (int)SurveySummaryRightMenuViewType.ToggleItem;
	        }
	    }

        private class SurveyRightMenuNormalRowItem
	        : RightMenuItem<Options>
	    {
	        public override int GetHeaderViewType()
	        {
	            return -1;
	        }

	        public override int GetItemViewType(int position)
	        {
	            return 1;
	        }
	    }

	    protected override void InitializeOptionsMenu()
		{
		    // Sections appear in the order they are added: options first, then the optional toggle
		    // section.
		    var listItems = new List<IListItem>();

            var options = new SurveyRightMenuNormalRowItem
            {
                Header = Strings.RightMenu_Header_Options,
                Items = CreateOptionsMenu().ToList(),
            };

            options.RowClicked += HandleRowClicked;

	        listItems.Add(options);

	        if (CoreManager.Instance.IsBDPigApp())
	        {
	            var tools = new SurveyRightMenuToggleItem
	            {
	                Header = null,
	                Items = CreateOptionsMenu2().ToList(),
	            };

	            tools.RowCheckedChanged += HandleRowCheckedChanged;

	            listItems.Add(tools);
	        }

	        ListItems = listItems;
		}

	    private IEnumerable<RightMenuRowInfo<Options>> CreateOptionsMenu()
	    {
	        yield return new RightMenuRowInfo<Options>
	        {
	            LeftIconResId = Resource.Drawable.ic_action_key_values,
                Text = Strings.RightMenu_KeyInfo_Option_SelectKV,
                Value = Options.KeyValues,
	        };
	        yield return new RightMenuRowInfo<Options>
	        {
	            LeftIconResId = Resource.Drawable.ic_action_reorder,
                Text = Strings.RightMenu_KeyInfo_Option_SortKV,
                Value = Options.Sorting,
	        };
	        yield return new RightMenuRowInfo<Options>
	        {
	            LeftIconResId = Resource.Drawable.ic_menu_refresh,
                Text = Strings.RightMenu_Option_Refresh,
                Value = Options.Refresh,
	        };
	    }

        private IEnumerable<RightMenuRowToggleInfo<Options>> CreateOptionsMenu2()
	    {
	        // Because this is an iterator, mShowPenRow is assigned only when the sequence is
	        // enumerated. The ToList in InitializeOptionsMenu forces that, and the row starts with
	        // ShowPen's value at that moment.
	        mShowPenRow = new RightMenuRowToggleInfo<Options>()
	        {
	            LeftIconResId = Resource.Drawable.ic_menu_showpen,
	            Text = Strings.RightMenu_Option_ShowPen,
	            Value = Options.ShowPen,
                IsChecked = ShowPen,
	        };

	        yield return mShowPenRow;
	    }

        private void HandleRowCheckedChanged(object sender, RowCheckedChangedEventArgs<Options> e)
        {
            var option = e.Data.Value;
            // Only the ShowPen row is handled, but the menu is shown above for any toggle.
            if (option == Options.ShowPen)
            {
                ShowPen = e.Data.IsChecked;
            }

            AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
        }

        private void HandleRowClicked(object sender, ListItemRowClickEventArgs<RightMenuRowInfo<Options>> e)
	    {
	        // Unlike the toggle handler, this returns before ShowAbove when there is no parent.
	        if (mParent == null)
	            return;

	        switch (e.RowData.Value)
	        {
                case Options.KeyValues:
	                mParent.OpenKeyValueListFragment();
	                break;
                case Options.Sorting:
	                mParent.OpenKeyValueReorderFragment();
	                break;
                case Options.Refresh:
                    mParent.ManualLoadSurveySummaryData();
	                break;
	        }

            AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
        }
    }
}
