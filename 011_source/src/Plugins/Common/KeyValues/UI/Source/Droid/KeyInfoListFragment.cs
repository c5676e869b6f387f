/*
 * Shows a fragment that browses key info on up to three levels: all categories, then one
 * category's groups and items, then one group's items. The constructor stores the type, plugin
 * name, category and group in Arguments, and OnCreate reads them back and gets a controller from
 * the plugin registered under that name. OnResume subscribes to the controller's OnKeyInfo and
 * requests all key info, and HandleOnKeyInfo picks an adapter depending on which of the category
 * and group names are set. Tapping a category or group opens a new instance one level deeper,
 * while tapping an item toggles its selection through the controller. The advanced level and the
 * advanced checkbox state are static fields shared by every instance.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using Common.Util;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.UI.Helper;
using VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings;
using VELSANIA.UI.Main;
using VELSANIA.Core;
using System.Linq;
using android.slidingmenu.lib;
using Android.App;

namespace VELSANIA.Plugins.Common.KeyValues.UI
{
    public class KeyInfoListFragment : BaseFragment
    {
        public enum KeyInfoType
        {
            None,
            SurveySummary,
            SurveyDetail,
            History,

            // The names the Survey screens use
            Summary = SurveySummary,
            Detail = SurveyDetail,
            SURVEY = SurveyDetail
        }

        /// <summary>
        /// Static, so the level and checkbox state chosen on one level carry into the fragments
        /// opened below it.
        /// </summary>
        private static KeyInfoLevel sKeyInfoLevel = KeyInfoLevel.None;
        private static bool sShowAdvancedState = true;

        /// <summary>
        /// Filters passed to GetAllKeyInfo. None has no entry, so mKeyInfoType must be one of the
        /// three keys whenever a lookup runs, or the indexer throws KeyNotFoundException.
        /// </summary>
        protected Dictionary<KeyInfoType, string[]> mFilterValueType;
        private KeyInfoHolderAdapter mHolderAdapter;
        private KeyInfoItemAdapter mItemAdapter;
        private KeyInfoHolderItemAdapter mHolderItemAdapter;
        private List<KeyInfosCategory> mRoot;
        private IKeyInfoController mController;
        private KeyInfoType mKeyInfoType;
        private string mPluginName;
        private string mCategoryName;
        private string mCategoryDisplayName;
        private string mGroupDisplayName;
        private KeyInfoData mKeyInfoData;
        private ProgressBar mProgressBar;
        private TextView mErrorText;
        private ListView mListView;

        private const string PARAM_KEY_INFO_LEVEL = "KeyInfoLevel";
        private const string PARAM_SHOW_ADVANCED_STATE = "ShowAdvancedState";
        private const string PARAM_TYPE = "Type";
        private const string PARAM_PLUGIN_NAME = "PluginName";
        private const string PARAM_CATEGORY_NAME = "CategoryName";
        private const string PARAM_CATEGORY_DISPLAY_NAME="CategoryDisplayName";
        private const string PARAM_GROUP_NAME = "GroupName";

        /// <summary>
        /// Passes empty strings, so categoryName is empty and the constructor resets the shared
        /// static state.
        /// </summary>
        public KeyInfoListFragment() : this(KeyInfoType.None, string.Empty, string.Empty, string.Empty, string.Empty)
        {
        }

        public KeyInfoListFragment(KeyInfoType type, string pluginName, string categoryName = null, string categoryDisplayName = null, string groupDisplayName = null)
        {
            mFilterValueType = new Dictionary<KeyInfoType, string[]>()
            {
                {KeyInfoType.SurveySummary, new string[]{"None","Actual" } },
                {KeyInfoType.SurveyDetail, new string[]{"None","Actual" } },
                {KeyInfoType.History, new string[]{"None","Historized" } }
            };
            HasLeftMenu = false;
            HasRightMenu = true;
            HasOverflowMenu = true;
            HasTitle = true;
            IsContentFragment = true;

            // A top-level list, with a null or empty category, resets the shared level to
            // KeyInfoLevel.None and sShowAdvancedState to true, so each browse from the top starts
            // fresh, while deeper levels inherit the current values.
            if (string.IsNullOrEmpty(categoryName))
            {
                sKeyInfoLevel = KeyInfoLevel.None;
                sShowAdvancedState = true;
            }

            // The values go into Arguments, which the fragment keeps, and OnCreate reads them back
            // from there rather than relying on fields set here.
            Arguments = new Bundle();
            Arguments.PutInt(PARAM_KEY_INFO_LEVEL, (int)sKeyInfoLevel);
            Arguments.PutInt(PARAM_TYPE, (int)type);
            Arguments.PutString(PARAM_PLUGIN_NAME, pluginName);
            Arguments.PutString(PARAM_CATEGORY_NAME, categoryName);
            Arguments.PutString(PARAM_CATEGORY_DISPLAY_NAME, categoryDisplayName);
            Arguments.PutString(PARAM_GROUP_NAME, groupDisplayName);
            Arguments.PutBoolean(PARAM_SHOW_ADVANCED_STATE, sShowAdvancedState);
        }

        #region Android Fragment Lifecycle

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            if (Arguments != null)
            {
                // Copying the level back into the static field means a fragment being created
                // again reimposes the level stored in its arguments.
                sKeyInfoLevel = (KeyInfoLevel)Arguments.GetInt(PARAM_KEY_INFO_LEVEL);
                mKeyInfoType = (KeyInfoType)Arguments.GetInt(PARAM_TYPE);
                mPluginName = Arguments.GetString(PARAM_PLUGIN_NAME);
                mCategoryName = Arguments.GetString(PARAM_CATEGORY_NAME);
                mCategoryDisplayName = Arguments.GetString(PARAM_CATEGORY_DISPLAY_NAME);
                mGroupDisplayName = Arguments.GetString(PARAM_GROUP_NAME);
                sShowAdvancedState = Arguments.GetBoolean(PARAM_SHOW_ADVANCED_STATE);
            }
            // Without a registered plugin, mController stays null, so OnResume skips loading and
            // the list stays empty.
            if (PluginsHost != null && PluginsHost.Plugins != null && PluginsHost.Plugins.ContainsKey(mPluginName))
            {
                // The registered plugin must implement IKeyInfoSubscriber, or this cast throws
                // InvalidCastException.
                var plugin = (IKeyInfoSubscriber)PluginsHost.Plugins[mPluginName];
                mController = plugin.GetKeyInfoController(mKeyInfoType);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
        {
            View view = CreateView(inflater, viewGroup, bundle, Resource.Layout.key_info_list_view);
            mProgressBar = (ProgressBar)view.FindViewById(Resource.Id.KeyInfo_ProgressBar);
            mErrorText = (TextView)view.FindViewById(Resource.Id.KeyInfo_Lbl_ConnectionError);
            if (mErrorText!=null)
            {
                mErrorText.Text = KeyValuesStrings.KeyValues_Warn_LoadDataFailed;
            }
            UpdateTitleBar();
            return view;
        }

        /// <summary>
        /// Updates the title bar.
        /// </summary>
        private void UpdateTitleBar()
        {
            // Prefers the group name, then the category name, then the default title. Only null
            // falls through: the parameterless constructor stores empty strings, so its title is
            // empty rather than the default.
            var title = mGroupDisplayName ?? mCategoryDisplayName ?? KeyValuesStrings.KeyValueSelection_Title_SelectKeyValues;
            TitleBarTitle = title;
            TitleBarIcon = Resource.Drawable.ic_menu_key_values;
            // Check is there any Advanced KeyInfo, if there're any, show
            var setting = new KeyValuesSetting(CoreManager.Instance.ServerDb.DbAccess);
            setting.Initialize();
            if (!setting.HasAdvancedKeyInfo)
            {
                // Only ever cleared here, so once the setting reports no advanced key info, the
                // overflow menu stays off for this instance.
                HasOverflowMenu = false;
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // List view
            mListView = (ListView)FindViewById(Resource.Id.KeyInfo_Lv_List);
            // Subscribed here and removed in OnPause, so each resume adds the handlers exactly
            // once.
            mListView.ItemClick += HandleOnItemClick;
            if (mController != null)
            {
                // Event
                mController.OnKeyInfo += HandleOnKeyInfo;
                // Action
                mController.GetAllKeyInfo(sKeyInfoLevel, mFilterValueType[mKeyInfoType]);
            }
        }

        public override void ShowOverflowMenu()
        {
            var menu = new KeyInfoListOverflowMenu(Context);
            // The menu checkbox shows checked exactly when the level is I_II.
            menu.SetShowAdvancedChecked(sKeyInfoLevel == KeyInfoLevel.I_II);
            menu.SetShowAdvancedCheckboxState(sShowAdvancedState);
            menu.OnShowAdvancedCheckedChange += OnShowAdvancedCheckedChange;
            menu.Show(TitleBarView.FindViewById(Resource.Id.action_bar_right_indicator_image));
        }

        public override Android.Support.V4.App.Fragment GetRightMenuFragment()
        {
            return new KeyInfoRightMenuFragment();
        }

        protected override void OnRightMenuShowing(Android.Support.V4.App.Fragment rightMenuFragment)
        {
            var menu = (KeyInfoRightMenuFragment)rightMenuFragment;
            // Removing before adding keeps a single subscription when the right menu is shown
            // repeatedly on the same fragment.
            menu.OnShowAdvancedCheckedChange -= OnShowAdvancedCheckedChange;
            menu.SetShowAdvancedChecked(sKeyInfoLevel == KeyInfoLevel.I_II);
            menu.SetShowAdvancedCheckboxState(sShowAdvancedState);
            menu.OnShowAdvancedCheckedChange += OnShowAdvancedCheckedChange;
        }

        public override void OnPause()
        {
            base.OnPause();
            // Looks the list view up again if OnResume has not stored it, so the handler removal
            // has a list view to work on.
            if (mListView == null)
            {
                mListView = (ListView)FindViewById(Resource.Id.KeyInfo_Lv_List);
                mListView.ItemClick -= HandleOnItemClick;
            }
            else
            {
                mListView.ItemClick -= HandleOnItemClick;
            }
            if (mController != null)
            {
                mController.OnKeyInfo -= HandleOnKeyInfo;
            }
        }

        public override void OnSaveInstanceState(Bundle bundle)
        {
            base.OnSaveInstanceState(bundle);
            // Writes into Arguments rather than the outState bundle, refreshing the values
            // OnCreate will read; the plugin name keeps its constructor value.
            Arguments.PutInt(PARAM_KEY_INFO_LEVEL, (int)sKeyInfoLevel);
            Arguments.PutInt(PARAM_TYPE, (int)mKeyInfoType);
            Arguments.PutString(PARAM_CATEGORY_NAME, mCategoryName);
            Arguments.PutString(PARAM_CATEGORY_DISPLAY_NAME, mCategoryDisplayName);
            Arguments.PutString(PARAM_GROUP_NAME, mGroupDisplayName);
            Arguments.PutBoolean(PARAM_SHOW_ADVANCED_STATE, sShowAdvancedState);
        }

        #endregion

        #region Override Event Handler

        /// <summary>
        /// Raises the show advanced checked change event.
        /// </summary>
        public void OnShowAdvancedCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // UI operation
            ShowProgressBar();
            // Checked maps to I_II and unchecked to I; the progress bar shown above stays until
            // HandleOnKeyInfo hides it after the reload.
            sKeyInfoLevel = e.IsChecked ? KeyInfoLevel.I_II : KeyInfoLevel.I;
            mController.GetAllKeyInfo(sKeyInfoLevel, mFilterValueType[mKeyInfoType]);
        }

        #endregion

        #region Controller Event Handler

        /// <summary>
        /// Raised when key info.
        /// </summary>
        private void HandleOnKeyInfo(object arg1, KeyInfoEventArgs arg2)
        {
            D.LogD("HandleOnKeyInfo");
            // The work runs through RunOnUiThread, and a result arriving while the fragment is not
            // resumed is dropped.
            RunOnUiThread(delegate
            {
                // UI operation
                if (!IsResumed)
                {
                    return;
                }
                HideProgressBar();
                mKeyInfoData = arg2.KeyInfoData;
                mRoot = mKeyInfoData.Categories;
                var setting = new KeyValuesSetting(CoreManager.Instance.ServerDb.DbAccess);
                setting.Initialize();
                // With advanced key info enabled, the level is recomputed from the data (I_II when
                // HasAdvanced, otherwise I), and sShowAdvancedState becomes the negation of
                // HasSelectedAdvanced, so it turns false while that flag is set.
                if (setting.HasAdvancedKeyInfo)
                {
                    TitleBarView.SetRightIndicatorState(ViewStates.Visible);
                    sKeyInfoLevel = mKeyInfoData.HasAdvanced ? KeyInfoLevel.I_II : KeyInfoLevel.I;
                    sShowAdvancedState = !mKeyInfoData.HasSelectedAdvanced;
                }
                else
                {
                    TitleBarView.SetRightIndicatorState(ViewStates.Gone);
                }
                if (mCategoryName == null)
                {
                    // Top level: every category, sorted by display name.
                    var list = mRoot.Cast<IKeyInfoHolder>().OrderBy(kv => kv.DisplayName).ToList();
                    mHolderAdapter = new KeyInfoHolderAdapter(Context, list);
                    mListView.Adapter = mHolderAdapter;
                }
                else
                {
                    // First throws InvalidOperationException when the loaded data has no category
                    // with mCategoryName.
                    var category = mRoot.First(i => i.Name == mCategoryName);
                    if (mGroupDisplayName == null)
                    {
                        var groups = category.Groups;
                        if (groups.Count > 0)
                        {
                            // list is non-empty here because groups.Count > 0, so the branch below
                            // depends on whether the category also has its own key infos.
                            var list = groups.Cast<IKeyInfoHolder>().OrderBy(kv => kv.DisplayName).ToList();
                            var keyInfoItems = category.KeyInfos.OrderBy(kv => kv.DisplayName).ToList();
                            if (list.Count > 0 && keyInfoItems.Count > 0)
                            {
                                // Builds one summary row per group (its display name plus
                                // GetSelectedSummary as description) followed by the category's
                                // own items; with 2 groups and 3 items, itemList holds 5 entries,
                                // the first 2 standing for the groups.
                                var itemList = new List<KeyInfoItem>();                               
                                foreach (var holder in list)
                                {
                                    var item = new KeyInfoItem();
                                    item.DisplayName = holder.DisplayName;
                                    item.Description = holder.GetSelectedSummary();
                                    itemList.Add(item);
                                }
                                itemList.AddRange(keyInfoItems);
                                mHolderItemAdapter = new KeyInfoHolderItemAdapter(Context, list, itemList);
                                mListView.Adapter = mHolderItemAdapter;
                            }
                            else
                            {
                                mHolderAdapter = new KeyInfoHolderAdapter(Context, list);
                                mListView.Adapter = mHolderAdapter;
                            }                            
                        }
                        else
                        {
                            // A category without groups lists its key infos directly.
                            var list = category.KeyInfos.OrderBy(kv => kv.DisplayName).ToList();
                            mItemAdapter = new KeyInfoItemAdapter(Context, list);
                            mListView.Adapter = mItemAdapter;
                        }                        
                    }
                    else
                    {
                        // Matched by display name, not by name, so the first group with that
                        // display name wins, and First throws when none matches.
                        var group = category.Groups.First(i => i.DisplayName == mGroupDisplayName);
                        var list = group.KeyInfos.OrderBy(kv => kv.DisplayName).ToList();
                        mItemAdapter = new KeyInfoItemAdapter(Context, list);
                        mListView.Adapter = mItemAdapter;
                    }
                }
            }, ".");
        }

        #endregion

        #region List View Event Handler

        private void HandleOnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var position = e.Position;
            // The item comes from whichever adapter is currently set, and the type of the wrapped
            // .NET instance picks the action.
            var listView = (ListView)e.Parent;
            var item = listView.Adapter.GetItem(position);
            if (((JavaHolder)item).Instance is KeyInfosCategory)
            {
                var category = JavaTypeConverter.ToNetObject<KeyInfosCategory>(item);
                // A category tap opens a new fragment for that category with no group, which shows
                // the category's groups and items.
                ParentActivity.SwitchContent(
                    new KeyInfoListFragment(mKeyInfoType, mPluginName, category.Name, category.DisplayName, null),
                    BaseSlidingActivity.EChangeFragmentType.Detail);
            }
            else if (((JavaHolder)item).Instance is KeyInfosGroup)
            {
                var group = JavaTypeConverter.ToNetObject<KeyInfosGroup>(item);
                // A group tap keeps the current category and adds the group's display name, which
                // opens the group's item list.
                ParentActivity.SwitchContent(
                        new KeyInfoListFragment(mKeyInfoType, mPluginName, mCategoryName, mCategoryDisplayName, group.DisplayName),
                        BaseSlidingActivity.EChangeFragmentType.Detail);
            }
            else if (((JavaHolder)item).Instance is KeyInfoItem)
            {
                var listItem = e.View;
                var checkbox = listItem.FindViewById(Resource.Id.key_info_list_row_chk_select) as CheckBox;
                // The checkbox is flipped first, while IsSelected still holds the old state that
                // decides between remove and add. For example, IsSelected false flips the box to
                // checked, calls AddLocalKeyInfo, then sets IsSelected to true.
                checkbox.Checked = !checkbox.Checked;
                var keyInfoItem = JavaTypeConverter.ToNetObject<KeyInfoItem>(item);
                if (keyInfoItem != null)
                {
                    if (keyInfoItem.IsSelected)
                    {
                        D.LogD("Remove local key info: " + keyInfoItem.Id);
                        mController.RemoveLocalKeyInfo(keyInfoItem.Id);
                        #region Update the shared status
                        var setting = new KeyValuesSetting(CoreManager.Instance.ServerDb.DbAccess);
                        setting.Initialize();
                        // After removing an advanced item, the local key infos are queried again,
                        // and HandleOnLocalKeyInfo sets sShowAdvancedState back to true only if no
                        // advanced item remains.
                        if (keyInfoItem.Advanced && setting.HasAdvancedKeyInfo)
                        {
                            //----- Here is for updating the shared status of the Key Info
                            //----- 1. Query all the Local Key Infos & Update the sharing status
                            mController.OnLocalKeyInfo += HandleOnLocalKeyInfo;
                            // The handler removes its own subscription on its first callback, so
                            // each removal adds one subscription that is used once.
                            mController.GetLocalKeyInfo();
                        }
                        #endregion
                    }
                    else
                    {
                        D.LogD("Add local key info: " + keyInfoItem.Id);
                        mController.AddLocalKeyInfo(keyInfoItem.Id);
                        //----- Here is for updating the shared status of the Key Info
                        //----- 1. simply update the Show Advanced flag
                        var setting = new KeyValuesSetting(CoreManager.Instance.ServerDb.DbAccess);
                        setting.Initialize();
                        if (keyInfoItem.Advanced && setting.HasAdvancedKeyInfo)
                        {
                            // Adding an advanced item sets the state to false directly, with no
                            // query needed.
                            sShowAdvancedState = false;
                        }
                    }
                    keyInfoItem.IsSelected = checkbox.Checked;
                    // The plugin must be registered under mPluginName here, since the lookup runs
                    // without a ContainsKey check.
                    var plugin = (IKeyInfoSubscriber)PluginsHost.Plugins[mPluginName];
                    // Tells the plugin that the selection for this key info type has changed.
                    plugin.UpdateRefreshFlag(mKeyInfoType);
                }
            }
            else
            {
                // Any adapter item that is not a category, group or key info item throws.
                throw new NotImplementedException("The specific class type is not implemented");
            }
        }

        private void HandleOnLocalKeyInfo(object arg1, LocalKeyInfoEventArgs arg2)
        {
            // Unsubscribing first makes the handler run once per GetLocalKeyInfo request.
            mController.OnLocalKeyInfo -= HandleOnLocalKeyInfo;
            bool haveAdvanced = false;
            // Stops at the first advanced item, since one is enough to keep the state unchanged.
            foreach (var item in arg2.KeyInfos)
            {
                if (item.Advanced)
                {
                    haveAdvanced = true;
                    break;
                }
            }
            RunOnUiThread(delegate
            {
                // Only ever sets the state to true, and is skipped when the fragment is no longer
                // resumed.
                if (IsResumed && !haveAdvanced)
                {
                    sShowAdvancedState = true;
                }
            }, ".");
        }

        #endregion

        #region Loading Animation

        /// <summary>
        /// Shows the progress bar.
        /// </summary>
        private void ShowProgressBar()
        {
            RunOnUiThread(delegate
            {
                // The IsResumed check keeps a late call, such as from OnShowAdvancedCheckedChange,
                // from touching views while the fragment is paused.
                if (IsResumed)
                {
                    mProgressBar.Visibility = ViewStates.Visible;
                }
            }, ".");
        }

        /// <summary>
        /// Hides the progress bar.
        /// </summary>
        private void HideProgressBar()
        {
            RunOnUiThread(delegate
            {
                // Also queued from HandleOnKeyInfo, which itself already runs on the UI thread, so
                // the bar hides on a later pass.
                if (IsResumed)
                {
                    mProgressBar.Visibility = ViewStates.Gone;
                }
            }, ".");
        }

        #endregion

    }
}
