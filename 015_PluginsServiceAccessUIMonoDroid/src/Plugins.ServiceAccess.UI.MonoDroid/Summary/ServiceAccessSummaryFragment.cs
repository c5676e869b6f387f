/*
 * Shows a list of service controllers grouped by location, with a header row placed before each
 * location's controllers. OnResume subscribes to the controller's loading and data events and
 * requests all controllers. OnPause unsubscribes, so the fragment only receives those events while
 * resumed. A data event either shows an error alert and message (on error or an empty list) or
 * builds the grouped list and passes it to the adapter on the UI thread. Tapping a non-header row
 * opens a web-based or non-web remote fragment, and the right menu's Refresh option calls
 * ManualLoadServiceAccessSummaryData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.UI;
using VELSANIA.UI.Main;
using ServiceAccessUIPlugin = VELSANIA.Plugins.ServiceAccess.UI.ServiceAccessUIPlugin;
using Controller = VELSANIA.Plugins.ServiceAccess.Core.Controller;
using Strings = VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings;
using VELSANIA.Plugins.ServiceAccess.Core.Controller;
using VELSANIA.Plugins.ServiceAccess.Core.Model;

namespace VELSANIA.Plugins.ServiceAccess.UI
{
    public class ServiceAccessSummaryFragment : BaseFragment
    {
        #region Fields
        /// <summary>
        /// Stops alerts from stacking: it is set when an alert is queued and cleared only in that
        /// alert's OK handler.
        /// </summary>
        private bool mIsMsgBoxShowed;
        /// <summary>
        /// Stays null when the host has no "ServiceAccess" plugin; the cache-reset step in
        /// HandleOnControllersData is then skipped.
        /// </summary>
        private ServiceAccessUIPlugin.ServiceAccessCacheData mCacheData;
        private ListView mListView;
        private ProgressBar mProgressBar;
        private ServiceAccessListAdapter mAdapter;
        private ServiceAccessMainController mController = null;
        /// <summary>
        /// The last grouped list built, header rows included.
        /// </summary>
        private List<ControllersView> mListItems;
        private TextView mNoControllerText;
        #endregion

        #region Constructors
        public ServiceAccessSummaryFragment()
        {
            HasLeftMenu = true;
            HasRightMenu = true;
            HasTitle = true;
            IsContentFragment = true;
        }
        #endregion

        #region BaseFragment
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Each check guards the lookup below, so a missing host, plugin map or key leaves
            // mCacheData null instead of throwing.
            if (PluginsHost != null && PluginsHost.Plugins != null && PluginsHost.Plugins.ContainsKey("ServiceAccess"))
            {
                var plugin = (ServiceAccessUIPlugin)PluginsHost.Plugins["ServiceAccess"];
                mCacheData = plugin.ListingCacheData;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = CreateView(inflater, container, savedInstanceState, Resource.Layout.serviceaccess_view);

            mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.ServiceAccess_ProgressBar);
            mListView = view.FindViewById<ListView>(Resource.Id.ServiceAccess_List);
            mListView.ItemClick += OnServiceController_ItemClick;
            mNoControllerText = view.FindViewById<TextView>(Resource.Id.ServiceAccess_Txt_NoController);
            mAdapter = new ServiceAccessListAdapter(Activity);
            mListView.Adapter = mAdapter;

            //set the TitleBar
            InitializeTitleBar();

            return view;
        }

        private void OnServiceController_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var position = e.Position;
            var parent = (ListView)e.Parent;
            var selectedData = JavaTypeConverter.ToNetObject<ControllersView>(parent.Adapter.GetItem(position));
            // Header rows are built with Name equal to LocationName, so this test ignores taps on
            // headers. A real controller whose name matches its location is ignored too.
            if (selectedData.LocationName != selectedData.Name)
            {
                if (!selectedData.IsServiceAccessWebBased)
                {
                    var nextFragment = new ServiceAccessRemoteFragment();
                    // The non-web screen gets an empty string in the last argument, where the web
                    // variant gets the MAC address.
                    nextFragment.Initialize(selectedData.Id, selectedData.Name, selectedData.LocationName, "");
                    ParentActivity.SwitchContent(nextFragment, android.slidingmenu.lib.BaseSlidingActivity.EChangeFragmentType.Hide);
                }
                else
                {
                    var nextFragment = new ServiceAccessRemoteWebFragment();
                    nextFragment.Initialize(selectedData.Id, selectedData.Name, selectedData.LocationName, selectedData.MacAddress);
                    ParentActivity.SwitchContent(nextFragment, android.slidingmenu.lib.BaseSlidingActivity.EChangeFragmentType.Hide);
                }
            }
        }

        private void InitializeTitleBar()
        {
            // set title
            TitleBarTitle = Strings.ServiceAccessStrings.ServiceAccessPlugin_TitleBar;
            TitleBarIcon = Resource.Drawable.ic_service_access;
        }

        public override Android.Support.V4.App.Fragment GetLeftMenuFragment()
        {
            return new VELSANIA.UI.Main.LeftMenu.LeftMenuFragment(PluginsHost);
        }

        public override Android.Support.V4.App.Fragment GetRightMenuFragment()
        {
            return new ServiceAccessSummaryRightMenuFragment(this);
        }
        #endregion
        #region Life_Cycle
        public override void OnResume()
        {
            base.OnResume();

            SetSubTitle(VELSANIA.Core.CoreManager.Instance.ServerSettings.ServerName);

            // The controller is created once and kept across resumes; only the event subscriptions
            // are redone on each resume.
            if (mController == null)
            {
                mController = new ServiceAccessMainController();
            }
            // These are paired with the removals in OnPause. Without them, each resume would add
            // another subscription and the handlers would run once per stacked subscription.
            mController.OnControllersData += HandleOnControllersData;
            mController.OnControllersDataLoading += HandleOnControllersDataLoading;
            // The request is posted to the UI thread and rechecks that the fragment is still
            // resumed and its view exists before asking for data.
            RunOnUiThread(() =>
            {
                if (IsResumed && mListView != null)
                {
                    mController.GetAllControllers(true);
                }
            });
        }

        private void HandleOnControllersDataLoading()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    mProgressBar.Visibility = ViewStates.Visible;
                }
            });
        }

        private void HandleOnControllersData(object sender, ControllersEventArgs args)
        {
            // Error path: it returns early, so the cache reset and list building below are
            // skipped.
            if (args.HasError && !mIsMsgBoxShowed)
            {
                mIsMsgBoxShowed = true;
                if (VELSANIA.UI.AppState.Instance.CurrentActivity != null)
                {
                    RunOnUiThread(() =>
                    {

                        // OK pops the back stack, leaving this summary, and clears the flag so a
                        // later failure can alert again.
                        EventHandler<Android.Content.DialogClickEventArgs> okClickHandler = (ss, ee) =>
                        {
                            if (ParentActivity != null)
                            {
                                PopBackStack();
                            }
                            mIsMsgBoxShowed = false;
                        };
                        ParentActivity.CreateAndShowAlert(VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Error_Title, Strings.ServiceAccessStrings.ServiceAccess_Summary_Lbl_ConnectionError, VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Ok, okClickHandler, null, null);

                        // The error text replaces the list in the layout, and the spinner is
                        // hidden.
                        mNoControllerText.Text = Strings.ServiceAccessStrings.ServiceAccess_Summary_Lbl_ConnectionError;
                        mNoControllerText.Visibility = ViewStates.Visible;
                        mListView.Visibility = ViewStates.Gone;
                        mProgressBar.Visibility = ViewStates.Gone;
                    });
                }
               
                return;
            }

            // Only a successful, non-cancelled load resets the cache's last-refresh time and
            // clears the refresh request.
            if (mCacheData != null && mCacheData.NeedRefreshFlag && !args.IsCancelled && !args.HasError)
            {
                mCacheData.CacheManager.ResetLastRefresh();
                mCacheData.NeedRefreshFlag = false;
            }


            var list = args.Controllers;
            // A null or empty result is reported with the same alert as an error. If an alert is
            // already showing, the method falls through and changes nothing.
            if (list == null || list.Count() <= 0)
            {
                    if (!mIsMsgBoxShowed)
                    {
                        mIsMsgBoxShowed = true;
                        if (VELSANIA.UI.AppState.Instance.CurrentActivity != null)
                        {
                            RunOnUiThread(() =>
                                {
                                    EventHandler<Android.Content.DialogClickEventArgs> okClickHandler = (ss, ee) =>
                                    {
                                        PopBackStack();
                                        mIsMsgBoxShowed = false;
                                    };
                                    ParentActivity.CreateAndShowAlert(VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Error_Title, Strings.ServiceAccessStrings.ServiceAccess_Summary_Lbl_ConnectionError, VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Ok, okClickHandler, null, null);

                                    mNoControllerText.Text = Strings.ServiceAccessStrings.ServiceAccess_Summary_Lbl_ConnectionError;
                                    mNoControllerText.Visibility = ViewStates.Visible;
                                    mListView.Visibility = ViewStates.Gone;
                                    mProgressBar.Visibility = ViewStates.Gone;
                                });
                        }
                        return;
                    }
            }
            else if (list != null && list.Count() > 0)
            {
                var newData = new List<ControllersView>();

                // GroupBy keeps groups in order of first appearance. For example, A(loc X), B(loc
                // Y), C(loc X) becomes groups [A, C] and [B], which the loop turns into [header X,
                // A, C, header Y, B].
                var allGroups =
                    (from n in list.ToList() select n)
                    .GroupBy(x => x.LocationName).Select(grp => grp.ToList()).ToList();

                foreach (var g in allGroups)
                {
                    // Groups from GroupBy are never empty, so first is always set.
                    var first = g.FirstOrDefault();
                    //add header;
                    var populateFirst = new ControllersView();
                    populateFirst.Id = first.Id;
                    populateFirst.LocationName = first.LocationName;
                    populateFirst.Name = first.LocationName;
                    populateFirst.IsServiceAccessWebBased = first.IsServiceAccessWebBased;
                    newData.Add(populateFirst);
                    newData.AddRange(g);
                }

                mListItems = newData;
                // The list is only shown if the fragment is still resumed; otherwise it is kept in
                // mListItems without reaching the adapter.
                RunOnUiThread(() =>
                {
                    if (IsResumed)
                    {                        
                        mListView.Visibility = ViewStates.Visible;
                        mNoControllerText.Visibility = ViewStates.Gone;
                        mProgressBar.Visibility = ViewStates.Gone;
                        mAdapter.SetData(newData);
                    }  
                });
            }
        }

        public override void OnPause()
        {
            base.OnPause();

            if (mController != null)
            {
                mController.OnControllersData -= HandleOnControllersData;
                mController.OnControllersDataLoading -= HandleOnControllersDataLoading;
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        #endregion

        /// <summary>
        /// Called by the right menu's Refresh option. It does nothing before the first OnResume,
        /// because the controller is created there.
        /// </summary>
        public void ManualLoadServiceAccessSummaryData()
        {
            if (mController != null)
            {
                mController.GetAllControllers(true);
            }
        }
    }
}
