/*
 * Lets the user pick key infos for a dashboard location from a searchable list. On each resume the
 * fragment asks a DashboardController for all key infos at a level set by the overflow menu's
 * advanced switch. The controller's OnKeyInfo event then rebuilds the screen: one available view
 * per category or per category group, autocomplete suggestions made from unselected names, and an
 * emptied selected section. The public Add, Remove, Update and Close methods store or drop key
 * infos under this fragment's group id and keep the selected views and suggestions in step. The
 * location and group ids survive recreation through the saved instance state.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.UI;
using VELSANIA.Plugins.Survey.Core.Controller;
using VELSANIA.Plugins.Survey.Core.Model;
using VELSANIA.UI.Main;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VELSANIA.Core;
using Android.Support.V7.Widget;
using VELSANIA.UI.Main.RightMenu;
using VELSANIA.UI.Common.Controls;
using Android.Graphics.Drawables;
using Android.Views.InputMethods;
using CoreStrings = VELSANIA.Core.Resources.Strings.Strings;

namespace VELSANIA.Plugins.Survey.UI
{
    public class DashboardSearchFragment : BaseFragment
    {
        const string LOCATION_ID = "LocationId";
        const string GROUP_ID = "GroupId";
        const string ADVANCE_KEYINFO = "AdvanceKeyInfo";
        string mLocationId;
        string mGroupId;

        /// <summary>
        /// Passed to the overflow menu as the advanced checkbox state; in this class it is only set
        /// here.
        /// </summary>
        bool mShowAdvancedState = true;
        /// <summary>
        /// Set by the overflow menu's advanced switch and read by GetKeyInfoGroups to pick the key
        /// info level for the next load.
        /// </summary>
        bool mIsShowAdvanced = false;   
        
        LinearLayout mSearchPanel;
        LinearLayout mSearchAvailablePanel;
        LinearLayout mSearchSelectedPanel;
        LinearLayout mSearchSelectedLayout;
        AutoCompleteTextView mAutoCompleteSearchText;

        // Manager to load dashboard keyinfo into search screen
        DashboardController mDashboardController;

        List<DashboardSearchSelectedView> mSelectedViews;
        List<DashboardSearchAvailableView> mAvailableViews;
        /// <summary>
        /// Suggestion names: rebuilt on each load from unselected key infos, reduced when a key
        /// info is shown as selected and extended again when it is removed.
        /// </summary>
        List<string> mAutoCompleteList;
        ArrayAdapter<string> mAutoCompleteAdapter;
        InputMethodManager mInputMethodManager;      
        /// <summary>
        /// Level used by the last request; the overflow menu reads it to show the advanced switch
        /// as checked.
        /// </summary>
        KeyInfoLevel mKeyInfoLevel;

        /// <summary>
        /// Leaves the location and group ids unset; when the fragment is recreated, OnCreate fills
        /// them from the saved state.
        /// </summary>
        public DashboardSearchFragment()
        {
            HasLeftMenu = false;
            HasRightMenu = false;
            HasOverflowMenu = true;
            HasTitle = true;
            IsContentFragment = true;
        }

        /// <summary>
        /// Each construction gets a new GUID group id, so every key info added from this screen is
        /// stored under that one group; both ids also go into Arguments.
        /// </summary>
        public DashboardSearchFragment(string locationId)
        {
            HasLeftMenu = false;
            HasRightMenu = false;
            HasOverflowMenu = true;
            HasTitle = true;
            IsContentFragment = true;
            mLocationId = locationId;
            mGroupId = System.Guid.NewGuid().ToString();
            this.Arguments = new Bundle();
            this.Arguments.PutString(LOCATION_ID, locationId);
            this.Arguments.PutString(GROUP_ID, mGroupId);
        }

        void InitializetitleBar()
        {
            this.TitleBarIcon = Resource.Drawable.ic_menu_survey;
            this.SetUiTitleCenterPosition();
            this.SetUiTitleBarIconVisible(false);
        }

        public void UpdateTitleBar()
        {
            this.RunOnUiThread(() =>
            {
                this.TitleBarTitle = CoreStrings.RightMenu_KeyInfo_Option_SelectKV;
                this.SetUiTitleCenterPosition();
                this.SetUiTitleBarIconVisible(false);
            }, null);
        }

        #region Lifecycle

        /// <summary>
        /// Values from the saved state replace those set by the constructor; without saved state
        /// the constructor's fields are kept.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.InitializetitleBar();

            if (savedInstanceState != null && savedInstanceState.ContainsKey(LOCATION_ID))
            {
                mLocationId = savedInstanceState.GetString(LOCATION_ID, string.Empty);
            }

            if (savedInstanceState != null && savedInstanceState.ContainsKey(GROUP_ID))
            {
                mGroupId = savedInstanceState.GetString(GROUP_ID, string.Empty);
            }

            // The null checks stop a second OnCreate on the same instance from creating another
            // controller or subscribing HandleOnKeyInfoData twice.
            if (mDashboardController == null)
            {
                mDashboardController = new DashboardController();
                mDashboardController.OnKeyInfo += HandleOnKeyInfoData;

                // The controller takes the location id known when it is first created.
                mDashboardController.LocationId = mLocationId;
            }

            if (mAutoCompleteList == null)
            {
                mAutoCompleteList = new List<string>();
            }

            if (mInputMethodManager == null)
            {
                mInputMethodManager = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
            }
        }

        /// <summary>
        /// Reloads on every resume, so coming back to the screen rebuilds the available groups,
        /// suggestions and selected views.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            this.LoadInit();
        }

        /// <summary>
        /// Cancels the controller's outstanding requests while the screen is not shown and closes
        /// any open keyboard.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            if (mDashboardController != null)
            {
                mDashboardController.CancelRequests();
            }

            HandleHideSoftKeyboard();
        }
        #endregion

        /// <summary>
        /// A result whose Categories is null is ignored and leaves the current views as they are.
        /// </summary>
        void HandleOnKeyInfoData(object sender, KeyInfoEventArgs args)
        {
            var categories = args.KeyInfoData.Categories;

            if (categories != null)
            {
                CreateAvailableSearchGroups(args.KeyInfoData);
            }
        }

        void HandleHideSoftKeyboard()
        {
            // Hide soft keyboard
            this.mInputMethodManager.HideSoftInputFromWindow(this.View.ApplicationWindowToken, HideSoftInputFlags.None);
        }

        /// <summary>
        /// Rebuilds all lists from one controller result: suggestions, available views and selected
        /// views are cleared (or created on first use), then one available view is made per
        /// category group, or per category when it has no groups.
        /// </summary>
        void CreateAvailableSearchGroups(KeyInfoData keyinfoData)
        {
            var categories = keyinfoData.Categories;

            if (this.mAutoCompleteList != null)
            {
                this.mAutoCompleteList.Clear();
            }
            else
            {
                this.mAutoCompleteList = new List<string>();
            }          

            if (this.mAvailableViews != null)
            {
                this.mAvailableViews.Clear();
            }
            else
            {
                this.mAvailableViews = new List<DashboardSearchAvailableView>();
            }

            // Selected views from the previous load are dropped and the selected section is hidden
            // until CreateSelectedKeyInfoView shows one again.
            if (this.mSelectedViews != null)
            {
                this.mSelectedViews.Clear();
                this.RunOnUiThread(() =>
                {
                    this.mSearchSelectedPanel.RemoveAllViews();
                    this.mSearchSelectedLayout.Visibility = ViewStates.Gone;
                }, null);
            }
            else
            {
                this.mSelectedViews = new List<DashboardSearchSelectedView>();
            }

            if (categories != null)
            {
                var dashboards = CoreManager.Instance.ServerDb.DbAccess.GetView<DashboardSurveyDetailView>();

                foreach (var category in categories)
                {
                    if (category != null && category.Groups != null)
                    {
                        var displayHeader = string.Empty;

                        // A category with groups gets one view per group with a header such as
                        // "Sales - North" for category "Sales" and group "North"; a category
                        // without groups gets one view with its own key infos and the header
                        // "Sales".
                        if (category.Groups.Count() > 0)
                        {
                            foreach (var item in category.Groups)
                            {
                                foreach (var info in item.KeyInfos)
                                {
                                    // Already selected key infos are left out of the suggestions.
                                    if (info.IsSelected == false)
                                    {
                                        this.mAutoCompleteList.Add(info.DisplayName);
                                    }
                                }

                                // Since C# 5 each foreach iteration has its own category and item
                                // variables, so each UI lambda builds the view for its own group
                                // even if it runs after the loop has moved on.
                                this.RunOnUiThread(() =>
                                {
                                    displayHeader = string.Format("{0} - {1}", category.DisplayName, item.DisplayName);

                                    var searchAvailableView = new DashboardSearchAvailableView(this.Context, null);
                                    this.mSearchAvailablePanel.AddView(searchAvailableView);
                                    this.mAvailableViews.Add(searchAvailableView);
                                    searchAvailableView.InitView(this, displayHeader, item.KeyInfos, mGroupId);

                                }, null);
                            }
                        }
                        else
                        {
                            foreach (var info in category.KeyInfos)
                            {
                                if (info.IsSelected == false)
                                {
                                    this.mAutoCompleteList.Add(info.DisplayName);
                                }
                            }

                            this.RunOnUiThread(() =>
                            {
                                displayHeader = string.Format("{0}", category.DisplayName);

                                var searchAvailableView = new DashboardSearchAvailableView(this.Context, null);
                                this.mSearchAvailablePanel.AddView(searchAvailableView);
                                this.mAvailableViews.Add(searchAvailableView);
                                searchAvailableView.InitView(this, displayHeader, category.KeyInfos, mGroupId);

                            }, null);
                        }
                    }
                }

                // The adapter gets a ToArray copy, so later Add or Remove calls on
                // mAutoCompleteList change the suggestions only at the next rebuild.
                this.RunOnUiThread(() =>
                {
                    this.mAutoCompleteAdapter = new ArrayAdapter<string>(this.Context,
                            Resource.Layout.survey_search_autocompletelistview,
                            this.mAutoCompleteList.ToArray());

                    mAutoCompleteSearchText.Adapter = this.mAutoCompleteAdapter;

                }, null);
            }
        }

        /// <summary>
        /// The inflater is cloned into a ThemeLight context, so this layout is inflated with the
        /// light theme whatever the activity theme is.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var ctw = new ContextThemeWrapper(this.ParentActivity, Android.Resource.Style.ThemeLight);
            var localInflater = inflater.CloneInContext(ctw);
            var view = CreateView(localInflater, container, savedInstanceState, Resource.Layout.survey_detail_search_view);

            this.mSearchPanel = view.FindViewById<LinearLayout>(Resource.Id.survey_dashboard_search_panel);
            this.mAutoCompleteSearchText = view.FindViewById<AutoCompleteTextView>(Resource.Id.survey_dashboard_search_autotext);
            this.mAutoCompleteSearchText.ItemClick += HandleOnAutoCompleteSearchItemText;
            this.mSearchSelectedPanel = view.FindViewById<LinearLayout>(Resource.Id.survey_dashboard_search_selected_panel);
            this.mSearchAvailablePanel = view.FindViewById<LinearLayout>(Resource.Id.survey_dashboard_search_available_panel);
            this.mSearchSelectedLayout = view.FindViewById<LinearLayout>(Resource.Id.survey_dashboard_search_selected_layout);

            return view;
        }

        /// <summary>
        /// After a suggestion is picked, the text box holds its name; the first available view that
        /// lists an item with that display name gets it checked, so a name found in several groups
        /// is checked only in the first. The box is then cleared and the keyboard closed.
        /// </summary>
        void HandleOnAutoCompleteSearchItemText(object sender, AdapterView.ItemClickEventArgs e)
        {
            var textView = (AutoCompleteTextView)sender;
            var searchText = textView.Text;

            var searchAvailableViews = this.mAvailableViews.Where((x) => x.Items.Any((y) => y.DisplayName == searchText));

            var selectedView = searchAvailableViews.FirstOrDefault();

            // Checked
            selectedView.SetItemChecked(searchText, true);

            this.mAutoCompleteSearchText.Text = string.Empty;              

            // Hide soft keyboard
            HandleHideSoftKeyboard();
        }

        /// <summary>
        /// A new menu is built each time; its advanced switch shows checked when the last load used
        /// HighLevelDescription, and toggling it calls OnShowAdvancedCheckedChange.
        /// </summary>
        public override void ShowOverflowMenu()
        {
            var overflowMenu =
                    new KeyInfoListOverflowMenu(Context);

            overflowMenu.SetShowAdvancedChecked(mKeyInfoLevel == KeyInfoLevel.HighLevelDescription);
            overflowMenu.SetShowAdvancedCheckboxState(mShowAdvancedState);

            overflowMenu.OnShowAdvancedCheckedChange += OnShowAdvancedCheckedChange;

            overflowMenu.Show(this.TitleBarView.FindViewById(Resource.Id.action_bar_right_indicator_image));
        }

        /// <summary>
        /// Stores the new switch state and reloads, which clears the current views and requests the
        /// key infos again at the matching level.
        /// </summary>
        public void OnShowAdvancedCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            mIsShowAdvanced = e.IsChecked;

            this.LoadInit();
        }

        #region Load Controller And Init Views

        void LoadInit()
        {
            this.UpdateTitleBar();
           
            this.GetKeyInfoGroups();
        }

        /// <summary>
        /// Advanced off asks for Description and on asks for HighLevelDescription; the available
        /// panel is emptied before the request so old views do not stay next to the rebuilt ones.
        /// </summary>
        void GetKeyInfoGroups()
        {
            mKeyInfoLevel = this.mIsShowAdvanced ? KeyInfoLevel.HighLevelDescription : KeyInfoLevel.Description;

            // Filter out None and Actual as tag category
            var filterList = new string[] { "Actual", "None" };

            this.RunOnUiThread(() =>
            {
                this.mSearchAvailablePanel.RemoveAllViews();
            }, null);

            this.mDashboardController.GetAllKeyInfo(mKeyInfoLevel, filterList);
        }

        #endregion

        /// <summary>
        /// Adds one selected view for the item, takes its name out of the suggestions and shows the
        /// selected section.
        /// </summary>
        void CreateSelectedKeyInfoView(KeyInfoItem item)
        {
            this.RunOnUiThread(() =>
            {
                var searchSelectedView = new DashboardSearchSelectedView(this.Context, null);
                this.mSearchSelectedPanel.AddView(searchSelectedView);
                this.mSelectedViews.Add(searchSelectedView);

                mAutoCompleteList.Remove(item.DisplayName);
                searchSelectedView.InitView(this, item);

                this.mSearchSelectedLayout.Visibility = ViewStates.Visible;

            }, null);
        }

        /// <summary>
        /// Finds the selected view whose Idx equals the item's Id, returns the name to the
        /// suggestions and removes the view; the selected section is hidden once the last one is
        /// gone.
        /// </summary>
        void RemoveSelectedKeyInfoView(KeyInfoItem item)
        {
            var selectedView = this.mSelectedViews.FirstOrDefault((x) => x.Idx == item.Id);

            this.mAutoCompleteList.Add(item.DisplayName);

            this.RunOnUiThread(() =>
            {
                this.mSearchSelectedPanel.RemoveView(selectedView);
                this.mSelectedViews.Remove(selectedView);

                if (this.mSelectedViews.Count <= 0)
                {
                    this.mSearchSelectedLayout.Visibility = ViewStates.Gone;
                }

            }, null);
        }

        /// <summary>
        /// Shows the item as selected without storing it through the controller.
        /// </summary>
        public void UpdateSelectedKeyInfoUI(KeyInfoItem item)
        {
            this.CreateSelectedKeyInfoView(item);
        }

        /// <summary>
        /// Unchecks the item in the first available view that lists its display name; nothing
        /// happens when no available view lists it.
        /// </summary>
        public void HandleOnCloseSelectedKeyInfo(KeyInfoItem item)
        {
            var availableViews = this.mAvailableViews.Where((x) => x.Items.Any((y) => y.DisplayName == item.DisplayName));

            var selectedView = availableViews.FirstOrDefault();

            //  UnChecked
            if (selectedView != null)
            {
                selectedView.SetItemChecked(item.DisplayName, false);
            }
        }

        /// <summary>
        /// Stores the key info under this screen's group id, then shows it as selected.
        /// </summary>
        public void AddSelectedKeyInfo(KeyInfoItem item)
        {        
            mDashboardController.AddDashboardLocalKeyInfo(item.Id, this.mGroupId);

            CreateSelectedKeyInfoView(item);
        }

        public void RemoveSelectedKeyInfo(KeyInfoItem item)
        {
            mDashboardController.RemoveLocalKeyInfo(item.Id);

            RemoveSelectedKeyInfoView(item);
        }

        /// <summary>
        /// Saving both ids lets OnCreate restore them, so the group id stays the same across
        /// recreation.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutString(LOCATION_ID, mLocationId);
            outState.PutString(GROUP_ID, mGroupId);
        }
    }
}
