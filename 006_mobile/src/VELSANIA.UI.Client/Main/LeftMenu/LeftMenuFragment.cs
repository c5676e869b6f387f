/*
 * Builds and maintains the app's left sliding menu: a connection status row, one section per
 * plugin display category, and a section of fixed options (change log, about, settings, logout),
 * all fed to a single list adapter. Core events for connection state, preload state, alarm count
 * and change-log count go through property setters. Those setters patch the row objects the
 * fragment keeps references to and redraw the list on the UI thread. Every UI update is skipped
 * unless the fragment is resumed, so OnResume runs all four update methods again to apply anything
 * that changed meanwhile. Core event subscriptions made in OnCreate are removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using android.slidingmenu.lib;
using Common.Plugins;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.Plugins;
using VELSANIA.Core.States;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main.ChangeLog.Summary;
using VELSANIA.Core.Main.Notification;
using VELSANIA.UI.Main.Settings;

namespace VELSANIA.UI.Main.LeftMenu
{
    public class LeftMenuFragment : BaseMenuFragment
    {
        /// <summary>
        /// Top-level sections (connection, plugin categories, other options); assigned through
        /// ListItems, which copies them into the adapter.
        /// </summary>
        private List<IListItem> mListItems;

        /// <summary>
        /// Created in OnCreateView; while it is null, list and row refreshes do nothing.
        /// </summary>
        private BaseListAdapter<LeftMenuViewType> mAdapter;
        /// <summary>
        /// Only the parameterized constructor sets this; with the parameterless one it stays null,
        /// so no plugin sections are built and OnCreate reads no alarm count.
        /// </summary>
        private PluginsHost mPluginHost;
        private ListView mListView;

        //row data
        private LeftMenuConnectionRowInfo mConnectionRow;
        /// <summary>
        /// Kept so alarm count changes can be written into the existing row object without
        /// rebuilding the menu; stays null if no visible plugin named "Alarm" was listed.
        /// </summary>
        private LeftMenuRowInfo<IUIPlugin> mAlarmPluginRow;
        /// <summary>
        /// Only assigned when the app is the VelraRix variant; otherwise it stays null and
        /// change-log count updates change no row.
        /// </summary>
        private LeftMenuRowInfo<Other> mChangeLogRow;

        private SystemCoreState mConnectionState;
        private bool mPreloadRunning;
        private int mAlarmCount = 0;
        private int mChangeLogCount = 0;

        /// <summary>
        /// The setter refreshes the connection row only on an actual change, so repeated events
        /// with the same state cost nothing.
        /// </summary>
        public SystemCoreState ConnectionState
        {
            get { return mConnectionState; }
            set
            {
                if (mConnectionState != value)
                {
                    mConnectionState = value;
                    UpdateUiConnectionState();
                }
            }
        }

        /// <summary>
        /// Preload state also affects the connection row: it selects the status text and color and
        /// toggles the progress indicator.
        /// </summary>
        public bool IsPreloadRunning
        {
            get { return mPreloadRunning; }
            set
            {
                if (mPreloadRunning != value)
                {
                    mPreloadRunning = value;
                    UpdateUiConnectionState();
                }
            }
        }

        /// <summary>
        /// Counts are stored even when the UI is not resumed; the row picks them up on the next
        /// OnResume.
        /// </summary>
        public int AlarmCount
        {
            get { return mAlarmCount; }
            set
            {
                if (mAlarmCount != value)
                {
                    mAlarmCount = value;
                    UpdateUiAlarmCount();
                }
            }
        }

        public int ChangeLogCount
        {
            get { return mChangeLogCount; }
            set
            {
                if (mChangeLogCount != value)
                {
                    mChangeLogCount = value;
                    UpdateUiChangeLogCount();
                }
            }
        }

        /// <summary>
        /// The setter compares by reference, so mutating the current list and assigning the same
        /// instance again will not refresh the adapter.
        /// </summary>
        List<IListItem> ListItems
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

        #region UI Updates

        /// <summary>
        /// Recomputes icon, status text, color and progress from the current ConnectionState and
        /// IsPreloadRunning rather than from the event that triggered it, so calling it again is
        /// harmless.
        /// </summary>
        private void UpdateUiConnectionState()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    if (mConnectionRow != null)
                    {
                        mConnectionRow.LeftIconResId = GetConnectionIcon(ConnectionState);
                        mConnectionRow.Text2 = GetConnectionStatus(ConnectionState);
                        mConnectionRow.Text2Color = GetConnectionStatusColor(ConnectionState);
                        mConnectionRow.IsProgressDisplayed = IsPreloadRunning;
                        // The row is changed in place, so the list has to be redrawn for the new
                        // values to show.
                        NotifyDataSetChanged();
                    }
                }
            });
        }

        private void UpdateUiAlarmCount()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed && mAlarmPluginRow != null)
                {
                    // Counter text goes through GetReadableCount, so e.g. 150 alarms show as
                    // "99+".
                    mAlarmPluginRow.CounterText = GetAlarmCountValue();
                    NotifyDataSetChanged();
                }
            });
        }

        private void UpdateUiChangeLogCount()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed && mChangeLogRow != null)
                {
                    string count = GetChangeLogCountValue();
                    mChangeLogRow.CounterText = count;
                    NotifyDataSetChanged();
                }
            });
        }

        /// <summary>
        /// The adapter's data is cleared before refilling, so the repeated calls from the ListItems
        /// setter and OnResume never duplicate sections; a null ListItems leaves the list empty.
        /// </summary>
        private void UpdateUiListItems()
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


        /// <summary>
        /// Leaves mPluginHost null; the menu then holds only the connection and other-options
        /// sections.
        /// </summary>
        public LeftMenuFragment()
        {

        }

        public LeftMenuFragment(PluginsHost host)
        {
            mPluginHost = host;
        }

        #region Overrides

        /// <summary>
        /// Subscribes to the core singleton's events; OnDestroy must remove exactly these four
        /// handlers.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Event assignment.
            CoreManager.Instance.Machine.StateChanged += HandleStateChanged;
            CoreManager.Instance.OnAlarmCountChanged += HandleOnAlarmCountChanged;
            CoreManager.Instance.OnChangeLogCountUpdated += HandleOnChangeLogCountUpdated;
            CoreManager.Instance.Machine.PreloadStateChanged += HandlePreloadStateChanged;

            // Runs before any row exists, so the setter's refresh finds no connection row;
            // CreateConnectionsMenu reads the machine state itself when the row is built.
            ConnectionState = CoreManager.Instance.Machine.State.Name;

            // The count is read from the plugin keyed "AlarmCore"; if it is absent or not an
            // IAlarmPlugin, AlarmCount stays 0 until an OnAlarmCountChanged event arrives.
            if (mPluginHost != null && mPluginHost.HasPlugin("AlarmCore"))
            {
                var plugin = mPluginHost.Plugins["AlarmCore"] as IAlarmPlugin;

                if (plugin != null)
                {
                    AlarmCount = plugin.GetAlarmCount();
                }
            }
        }

        /// <summary>
        /// Detaches the handlers so the long-lived core singleton no longer holds delegates to this
        /// fragment after it is destroyed.
        /// </summary>
        public override void OnDestroy()
        {
            CoreManager.Instance.Machine.StateChanged -= HandleStateChanged;
            CoreManager.Instance.OnAlarmCountChanged -= HandleOnAlarmCountChanged;
            CoreManager.Instance.OnChangeLogCountUpdated -= HandleOnChangeLogCountUpdated;
            CoreManager.Instance.Machine.PreloadStateChanged -= HandlePreloadStateChanged;

            base.OnDestroy();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
        {

            // Inflated without a parent; the returned view is attached by the fragment framework.
            View view = inflater.Inflate(Resource.Layout.left_menu, null);

            mListView = view.FindViewById<ListView>(Resource.Id.LeftMenu_ListView);
            mListView.ChoiceMode = ChoiceMode.Single;

            // The adapter must exist before InitializeOptionsMenu so later refreshes have
            // something to fill; as the fragment is not yet resumed, its rows are loaded by
            // UpdateUiListItems in OnResume.
            mAdapter = new BaseListAdapter<LeftMenuViewType>(Activity);
            InitializeOptionsMenu();

            mListView.Adapter = mAdapter;

            return view;
        }

        /// <summary>
        /// Re-reads the change-log count and preload state on every start, since changes while
        /// stopped may not have been seen.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();

            ChangeLogCount = CoreManager.Instance.ChangesManager.GetUnreadFailedChangesCount();
            IsPreloadRunning = CoreManager.Instance.PreloadManager.IsRunning;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Because each update method skips work when not resumed, this replays all of them
            // once the fragment is visible and interactive.
            UpdateUiAlarmCount();
            UpdateUiChangeLogCount();
            UpdateUiConnectionState();
            UpdateUiListItems();
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnSaveInstanceState(Bundle bundle)
        {
            base.OnSaveInstanceState(bundle);
        }

        #endregion

        #region Menu Build
        /// <summary>
        /// Builds the whole menu in display order: connection row, then one section per plugin
        /// category, then the other options; assigning ListItems hands the result to the adapter.
        /// </summary>
        void InitializeOptionsMenu()
        {
            // The connection section has no header; ToList forces CreateConnectionsMenu to run
            // now, which is what assigns mConnectionRow.
            LeftMenuConnectionItem connectionItem = new LeftMenuConnectionItem
            {
                Header = null,
                Items = CreateConnectionsMenu().ToList(),
                
            };

            // Each plugin category section gets the same click handler, which tells plugins apart
            // through the row's Value.
            List<LeftMenuItem<IUIPlugin>> pluginMenu = CreatePluginsMenu().ToList();
            foreach (LeftMenuItem<IUIPlugin> menu in pluginMenu)
            {
                menu.RowClicked += HandlePluginsClick;
            }

            LeftMenuItem<Other> otherOptionsMenu = new LeftMenuItem<Other>
            {
                Header = Strings.LeftMenu_Header_Others,
                Items = CreateOtherItemsMenu().ToList(),
            };

            // A single handler serves all fixed options and switches on the Other value each row
            // carries.
            otherOptionsMenu.RowClicked += HandleOtherOptionsClick;

            List<IListItem> items = new List<IListItem>();
            items.Add(connectionItem);
            items.AddRange(pluginMenu);
            items.Add(otherOptionsMenu);
            ListItems = items;
        }

        /// <summary>
        /// An iterator: mConnectionRow is only assigned when the sequence is enumerated, not when
        /// the method is called.
        /// </summary>
        IEnumerable<LeftMenuConnectionRowInfo> CreateConnectionsMenu()
        {
            mConnectionRow = new LeftMenuConnectionRowInfo
            {
                LeftIconResId = GetConnectionIcon(CoreManager.Instance.Machine.State.Name),
                Text1 = CoreManager.Instance.ServerSettings.ServerName,
                Text2 = GetConnectionStatus(CoreManager.Instance.Machine.State.Name),
                Text2Color = GetConnectionStatusColor(CoreManager.Instance.Machine.State.Name),
                IsProgressDisplayed = CoreManager.Instance.PreloadManager.IsRunning,
            };

            yield return mConnectionRow;
        }

        /// <summary>
        /// Yields nothing without a host or plugin map. Otherwise it yields one section per
        /// distinct DisplayCategory among plugins implementing IUIPlugin, in the order each
        /// category first appears; a category with no listable plugins still yields a section with
        /// an empty item list.
        /// </summary>
        IEnumerable<LeftMenuItem<IUIPlugin>> CreatePluginsMenu()
        {
            if (mPluginHost != null && mPluginHost.Plugins != null)
            {
                var IUIPlugins = mPluginHost.Plugins.Where(kv => kv.Value is IUIPlugin).Select(kv => (IUIPlugin)kv.Value);
                var categories = IUIPlugins.Select(p => p.DisplayCategory).Distinct();

                foreach (var displayCategory in categories)
                {
                    yield return new LeftMenuItem<IUIPlugin>
                    {
                        Header = displayCategory,
                        Items = CreatePluginItemsMenu(IUIPlugins.Where(p => p.DisplayCategory == displayCategory)).ToList(),
                    };
                }
            }
        }

        /// <summary>
        /// Turns one category's plugins into rows. GENERIC, FIELD and CUSTOM plugins are skipped.
        /// Visible plugins in ALL or DISABLED state are listed; the rest produce no row.
        /// </summary>
        IEnumerable<LeftMenuRowInfo<IUIPlugin>> CreatePluginItemsMenu(IEnumerable<IUIPlugin> plugins)
        {
            for (int i = 0; i < plugins.Count(); i++)
            {
                IUIPlugin p = plugins.ElementAt(i);

                string pluginDisplayName = p.DisplayName;
                string pluginName = p.Name;
                IUIPlugin screen = p;

                // These states are never listed in the left menu, whatever their visibility.
                if (screen.SupportedState == PluginSupportedState.GENERIC ||
                    screen.SupportedState == PluginSupportedState.FIELD ||
                    screen.SupportedState == PluginSupportedState.CUSTOM)
                {
                    continue;
                }

                if (screen != null && screen.IsVisible &&
                   (screen.SupportedState == PluginSupportedState.ALL || screen.SupportedState == PluginSupportedState.DISABLED))
                {
                    LeftMenuRowInfo<IUIPlugin> menuRow = new LeftMenuRowInfo<IUIPlugin>();
                    // The disabled icon is the default; the branch below replaces it with the
                    // normal icon for ALL, so only fully supported plugins look active.
                    menuRow.LeftIconResId = Resource.Drawable.GetResourceId(screen.DisabledDisplayIconPath);
                    menuRow.Text = pluginDisplayName;
                    menuRow.Value = screen;

                    if (screen.SupportedState == PluginSupportedState.ALL)
                    {
                        menuRow.LeftIconResId = Resource.Drawable.GetResourceId(screen.DisplayIconPath);
                    }
                    else if (screen.SupportedState == PluginSupportedState.DISABLED)
                    {
                        menuRow.LeftIconResId = Resource.Drawable.GetResourceId(screen.DisabledDisplayIconPath);
                    }

                    // Only the plugin whose Name is exactly "Alarm" shows a counter; every other
                    // row hides it and clears its text.
                    if (pluginName == "Alarm")
                    {
                        menuRow.CounterVisibility = ViewStates.Visible;
                        menuRow.CounterText = GetAlarmCountValue();
                    }
                    else
                    {
                        menuRow.CounterVisibility = ViewStates.Gone;
                        menuRow.CounterText = string.Empty;
                    }

                    //Just for enabling UI updates
                    if (pluginName == "Alarm")
                    {
                        // If several plugins are named "Alarm", the last one listed receives later
                        // count updates.
                        mAlarmPluginRow = menuRow;
                    }

                    yield return menuRow;
                }
            }
        }

        static int[] sOtherOptionsIcons =
        {
            Resource.Drawable.ic_menu_main_change_log,
            Resource.Drawable.ic_menu_about,
            Resource.Drawable.ic_menu_settings,
            Resource.Drawable.ic_menu_logout
        };

        /// <summary>
        /// Yields the change-log row only for the VelraRix variant, then About, Settings and Logout
        /// in that fixed order.
        /// </summary>
        IEnumerable<LeftMenuRowInfo<Other>> CreateOtherItemsMenu()
        {
            if (CoreManager.Instance.IsVelraRixApp())
            {
                // The reference is kept so UpdateUiChangeLogCount can change this row's counter in
                // place.
                mChangeLogRow = new LeftMenuRowInfo<Other>
                {
                    LeftIconResId = Resource.Drawable.ic_menu_main_change_log,
                    Text = Strings.ChangeLog_Title,
                    CounterVisibility = ViewStates.Visible,
                    CounterText = GetChangeLogCountValue(),
                    Value = Other.ChangeLog,
                };

                yield return mChangeLogRow;
            }

            yield return new LeftMenuRowInfo<Other>
            {
                LeftIconResId = Resource.Drawable.ic_menu_about,
                Text = Strings.About_Title,
                Value = Other.About,
            };

            yield return new LeftMenuRowInfo<Other>
            {
                LeftIconResId = Resource.Drawable.ic_menu_settings,
                Text = Strings.Setting_Title,
                Value = Other.Setting,
            };

            yield return new LeftMenuRowInfo<Other>
            {
                LeftIconResId = Resource.Drawable.ic_menu_logout,
                Text = Strings.App_Menu_Logout,
                Value = Other.Logout,
            };
        }
        #endregion

        #region handle methods
        /// <summary>
        /// Plugins not in ALL state (DISABLED, given the menu filter) only show a warning dialog,
        /// and only when ParentActivity exists; ALL plugins are invoked with the host and the
        /// current activity and open in the right-hand content area.
        /// </summary>
        void HandlePluginsClick(object sender, ListItemRowClickEventArgs<LeftMenuRowInfo<IUIPlugin>> e)
        {
            IUIPlugin screen = e.RowData.Value;

            //Action
            if (screen != null)
            {
                if (screen.SupportedState != PluginSupportedState.ALL)
                {
                    if (ParentActivity != null)
                    {
                        ParentActivity.CreateAndShowAlert(Strings.App_Dialog_Warning_Title, Strings.General_This_Feature_Disable,
                            Strings.App_Dialog_Ok, null, null, null, null, null);
                    }
                }
                else
                {
                    // Assumes the hosting activity is a BaseActivity; any other activity type
                    // throws here.
                    screen.Invoke(mPluginHost, new PluginInvokeParam((BaseActivity)Activity, BaseSlidingActivity.EChangeFragmentType.RIGHT));
                }
            }
        }

        /// <summary>
        /// Tags each fixed option row so the click handler can switch on it.
        /// </summary>
        enum Other { ChangeLog, About, Setting, Logout }
        void HandleOtherOptionsClick(object sender, ListItemRowClickEventArgs<LeftMenuRowInfo<Other>> e)
        {
            switch (e.RowData.Value)
            {
                case Other.ChangeLog:
                    HandleChangeLog();
                    break;

                case Other.About:
                    HandleAbout();
                    break;

                case Other.Setting:
                    HandleSetting();
                    break;

                case Other.Logout:
                    HandleLogout();
                    break;
            }
        }

        /// <summary>
        /// Goes through the AlarmCount setter, so an unchanged count does not redraw the list.
        /// </summary>
        private void HandleOnAlarmCountChanged(object sender, NotificationCountChangedEventArgs e)
        {
            AlarmCount = e.NewCount;
        }

        private void HandleOnChangeLogCountUpdated(object sender, ChangeLogCountUpdatedEventArgs e)
        {
            ChangeLogCount = e.NewCount;
        }

        /// <summary>
        /// Replaces the main content with a fresh change-log summary, using the same right-side
        /// transition as the other options.
        /// </summary>
        void HandleChangeLog()
        {
            ((BaseActivity)Activity).SwitchContent(ChangeLogSummaryFragment.NewInstance(), BaseSlidingActivity.EChangeFragmentType.RIGHT);
        }

        void HandleSetting()
        {
            ((BaseActivity)Activity).SwitchContent(new SettingFragment(), BaseSlidingActivity.EChangeFragmentType.RIGHT);
        }

        void HandleAbout()
        {
            ((BaseActivity)Activity).SwitchContent(new AboutFragment(), BaseSlidingActivity.EChangeFragmentType.RIGHT);
        }

        /// <summary>
        /// What logout does depends on the company build. VELRARIX asks for confirmation only with
        /// pending changes (OK/No) and otherwise disconnects at once with no dialog. Obvetra always
        /// asks (Yes/No), with a stronger warning when changes are pending. For any other company
        /// value this method does nothing.
        /// </summary>
        void HandleLogout()
        {
            // Pending changes decide whether the warning about losing them is shown.
            int pendings = CoreManager.Instance.ChangesManager.GetPendingChangesCount();
            // Runs only when the user confirms: clears the back stack, shows the logout dialog,
            // then disconnects.
            EventHandler<DialogClickEventArgs> positiveButtonListener =
                    (object sender, DialogClickEventArgs e) =>
                    {
                        D.LogD("ShowLogoutDialog");
                        if (ParentActivity != null)
                        {
                            ParentActivity.PopBackStack();
                            ParentActivity.ShowLogoutDialog();
                        }
                        // Disconnects even when ParentActivity is null, so confirming always ends
                        // the session.
                        CoreManager.Instance.Machine.Disconnect();
                    };

            if (AppConstants.COMPANY == ApplicationInfo.AppCompanyType.VELRARIX)
            {
                if (pendings > 0)
                {
                    ParentActivity.CreateAndShowAlert(Strings.App_Dialog_Confirmation, Strings.Logout_Confirmation_Pending_Lost,
                        Strings.App_Dialog_Ok, positiveButtonListener,
                        Strings.App_Dialog_No, null, null, null);
                }
                else
                {
                    CoreManager.Instance.Machine.Disconnect();
                }
            }
            else if (AppConstants.COMPANY == ApplicationInfo.AppCompanyType.Obvetra)
            {
                if (pendings > 0)
                {
                    ParentActivity.CreateAndShowAlert(Strings.App_Dialog_Confirmation, Strings.Logout_Confirmation_Pending_Lost,
                        Strings.App_Dialog_Yes, positiveButtonListener,
                        Strings.App_Dialog_No, null, null, null);
                }
                else
                {
                    ParentActivity.CreateAndShowAlert(Strings.App_Dialog_Confirmation, Strings.Logout_Confirmation,
                        Strings.App_Dialog_Yes, positiveButtonListener,
                        Strings.App_Dialog_No, null, null, null);
                }
            }
        }

        /// <summary>
        /// Only CONNECTED and DISCONNECTED are forwarded; any other state leaves the displayed
        /// connection state as it was.
        /// </summary>
        void HandleStateChanged(object sender, CoreStateChangedEventArgs e)
        {
            if (e.CurrentState.Name == SystemCoreState.CONNECTED)
            {
                ConnectionState = e.CurrentState.Name;
            }
            else if (e.CurrentState.Name == SystemCoreState.DISCONNECTED)
            {
                ConnectionState = e.CurrentState.Name;
            }
        }

        /// <summary>
        /// The setter refreshes the connection row, whose text, color and progress depend on
        /// preloading.
        /// </summary>
        void HandlePreloadStateChanged(object sender, bool isRunning)
        {
            IsPreloadRunning = isRunning;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Any state other than CONNECTED shows the disconnected icon.
        /// </summary>
        int GetConnectionIcon(SystemCoreState state)
        {
            if (state == SystemCoreState.CONNECTED)
            {
                return Resource.Drawable.ic_app_connected;
            }
            else
            {
                return Resource.Drawable.ic_app_disconnected;
            }
        }

        /// <summary>
        /// Three outcomes: connected while preloading, connected, or disconnected for every other
        /// state.
        /// </summary>
        string GetConnectionStatus(SystemCoreState state)
        {
            if (state == SystemCoreState.CONNECTED)
            {
                if (IsPreloadRunning)
                {
                    return Strings.Connection_Status_Connected_Preloading;
                }
                else
                {
                    return Strings.Connection_Status_Connected;
                }
            }
            else
            {
                return Strings.Connection_Status_Disconnected;
            }
        }

        /// <summary>
        /// Preloading while connected uses white, connected uses a fixed orange RGB, and any other
        /// state uses a fixed grey.
        /// </summary>
        Android.Graphics.Color GetConnectionStatusColor(SystemCoreState state)
        {
            if (state == SystemCoreState.CONNECTED)
            {
                if (IsPreloadRunning)
                {
                    return Android.Graphics.Color.White;
                }
                else
                {
                    return Android.Graphics.Color.Rgb(244, 121, 32);
                }
            }
            else
            {
                return Android.Graphics.Color.Rgb(136, 136, 136);
            }
        }

        public string GetAlarmCountValue()
        {
            return GetReadableCount(AlarmCount);
        }

        public string GetChangeLogCountValue()
        {
            return GetReadableCount(ChangeLogCount);
        }

        /// <summary>
        /// Caps the display at two digits: 100 gives "99+", 99 gives "99"; values are otherwise
        /// printed as is, so -1 gives "-1".
        /// </summary>
        string GetReadableCount(int count)
        {
            return count > 99 ? "99+" : count.ToString();
        }

        /// <summary>
        /// Redraws the list after rows are changed in place; it checks IsResumed again on the UI
        /// thread, so a refresh queued just before pausing does nothing.
        /// </summary>
        void NotifyDataSetChanged()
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

    /// <summary>
    /// Mutable data for the connection status row; UpdateUiConnectionState changes the same
    /// instance in place. Neither constructor sets Text2Color, so it keeps its default value until
    /// assigned.
    /// </summary>
    public class LeftMenuConnectionRowInfo
    {

        /// <summary>
        /// Defaults to icon id -1, empty texts and no progress indicator.
        /// </summary>
        public LeftMenuConnectionRowInfo()
            : this(-1, string.Empty, string.Empty, false)
        {
        }

        public LeftMenuConnectionRowInfo(int leftIcon, string text1, string text2, bool isProgressDisplayed)
        {
            LeftIconResId = leftIcon;
            Text1 = text1;
            Text2 = text2;
            IsProgressDisplayed = isProgressDisplayed;
        }

        public int LeftIconResId { get; set; }

        public string Text1 { get; set; }

        public string Text2 { get; set; }

        /// <summary>
        /// Set only by the fragment's connection color helper.
        /// </summary>
        public Android.Graphics.Color Text2Color { get; set; }

        /// <summary>
        /// Shown while preloading runs, following IsPreloadRunning.
        /// </summary>
        public bool IsProgressDisplayed { get; set; }
    }
}
