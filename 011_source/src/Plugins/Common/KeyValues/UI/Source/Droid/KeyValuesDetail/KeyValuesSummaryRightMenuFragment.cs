using System.Collections.Generic;
using android.slidingmenu.lib;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings;
using VELSANIA.UI;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main.RightMenu;

namespace VELSANIA.Plugins.Common.KeyValues.UI
{
    /// <summary>
    /// The right menu of a category's display groups: the advanced key values toggle (view types: the Header and
    /// MenuToggleRow of TViewType).
    /// </summary>
    public class KeyValuesSummaryRightMenuFragment<TViewType> : BaseRightMenuFragment<TViewType>
    {
        private KeyValuesMainFragment<TViewType> mParent;

        public KeyValuesSummaryRightMenuFragment()
        {
        }

        public KeyValuesSummaryRightMenuFragment(KeyValuesMainFragment<TViewType> parent)
        {
            mParent = parent;
        }

        protected override void InitializeOptionsMenu()
        {
            var advancedItem = new ShowAdvancedItem
            {
                Header = Strings.RightMenu_Header_Options,
                Items = new List<RightMenuRowToggleInfo<bool>>
                {
                    new RightMenuRowToggleInfo<bool> { Text = KeyValuesStrings.RightMenu_Option_AdvancedKeyValues, IsChecked = mParent.IsShowAdvanced }
                }
            };
            advancedItem.RowCheckedChanged += HandleRowCheckedChanged;
            ListItems = new List<IListItem> { advancedItem };
        }

        private void HandleRowCheckedChanged(object sender, RowCheckedChangedEventArgs<bool> e)
        {
            mParent.SetShowAdvanced(e.Data.IsChecked);
            AppState.Instance.CurrentActivity.RightMenu.ShowAbove();
        }

        private class ShowAdvancedItem : RightMenuToggleItem<bool>
        {
            public override int GetHeaderViewType()
            {
                return 0;
            }

            public override int GetItemViewType(int position)
            {
                return 1;
            }
        }
    }
}
