/*
 * Central singleton that starts the core. Initialize must run before any member that uses Machine,
 * AppDb or AppSettings. It creates the version manager, the application database and its settings,
 * the server database and its settings, and finally the machine for the application mode, which
 * provides the task scheduler and the preload and change managers. InitPlugins creates the plugins
 * once and DestroyPlugins tears them down; UpdateLocale pushes the locale to the resources and
 * each loaded plugin. TryUnregisterOrphanedPush runs a background pass that removes push
 * registrations for servers other than the current logged-in one, and retries when any fails.
 */
using Common.Plugins;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.DataProvider.Proxy;
using VELSANIA.Core.Database;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.Main.Notification;
using VELSANIA.Core.Main.Preload;
using VELSANIA.Core.Main.PushNotification;
using VELSANIA.Core.Main.PushNotification.Controller;
using VELSANIA.Core.Main.PushNotification.Model;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Core.Main.TaskScheduler;
using VELSANIA.Core.Plugins;
using VELSANIA.Core.States;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;


namespace VELSANIA.Core
{
    public sealed class CoreManager
    {
        #region Singleton

        /// <summary>
        /// The runtime initialises the nested class's static field through thread-safe type
        /// initialisation, so exactly one CoreManager is created.
        /// </summary>
        private class Nested
        {
            // ReSharper disable once EmptyConstructor
            public Nested()
            {
            }

            // ReSharper disable once MemberHidesStaticFromOuterClass
            public static readonly CoreManager CoreInstance = new CoreManager();
        }

        public static CoreManager Instance => Nested.CoreInstance;

        #endregion

        #region Properties

        public ApplicationInfo.AppBuildType BuildType { get; private set; }

        public ApplicationInfo.ApplicationModeType ApplicationMode { get; private set; }

        public ICoreMachine Machine { get; private set; }

        public CoreApplicationDatabase AppDb { get; private set; }

        public BaseCoreServerDatabase ServerDb { get; internal set; }

        public ApplicationSetting AppSettings { get; private set; }

        public ServerSetting ServerSettings { get; internal set; }

        /// <summary>
        /// These three forward to Machine, so reading them before Initialize throws
        /// NullReferenceException.
        /// </summary>
        public ITaskScheduler TaskScheduler => Machine.TaskScheduler;

        public PreloadManager PreloadManager => Machine.PreloadManager;

        public ChangesManager ChangesManager => Machine.ChangesManager;

        public VersionManager VersionManager { get; private set; }

        public PluginsHost PluginHost { get; private set; }

        /// <summary>
        /// Namespace prefix handed to PluginsHost and returned by GetPluginsNameSpace.
        /// </summary>
        private readonly string mPluginsNamespace = "VELSANIA.Plugins.";

        /// <summary>
        /// Running flag for TryUnregisterOrphanedPush: signalled means idle, and it is reset while
        /// a pass is in progress.
        /// </summary>
        private ManualResetEvent mUnregisterPushEvent;


        #endregion

        #region Events

        public event EventHandler<ChangeLogCountUpdatedEventArgs> OnChangeLogCountUpdated;

        public event EventHandler<NotificationCountChangedEventArgs> OnAlarmCountChanged;

        #endregion

        #region Methods
        /// <summary>
        /// Private, so Instance is the only way to get the manager.
        /// </summary>
        private CoreManager()
        {
        }

        /// <summary>
        /// Order matters: ApplicationSetting and ServerSetting are built on their databases'
        /// DbAccess, and the machine is created last, after it receives the supported locale ids.
        /// </summary>
        public void Initialize(ApplicationInfo.ApplicationModeType appModeType, string[] clientSupportedLocaleIds, ApplicationInfo.AppBuildType buildType)
        {
            BuildType = buildType;
            ApplicationMode = appModeType;

            var versionManager = new DbFileVersionManager();
            versionManager.Initialize();
            AppDb = new CoreApplicationDatabase();
            AppDb.InitializeDatabase();

            var appSetting = new ApplicationSetting(AppDb.DbAccess);
            appSetting.Initialize();
            string currentLocaleString = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            // A locale is chosen only when none is saved. Example: UI language "de" with supported
            // {"en","de"} is saved via Update. "ja", which is not in the list, falls back to "en"
            // in memory only, because Update is not called, so the check repeats on the next
            // start.
            if (string.IsNullOrEmpty(appSetting.SelectedLocale))
            {
                if (clientSupportedLocaleIds.Contains(currentLocaleString))
                {
                    appSetting.SelectedLocale = currentLocaleString;
                    appSetting.Update();
                }
                else
                {
                    appSetting.SelectedLocale = "en";
                }
            }
            AppSettings = appSetting;

            // ServerDb starts as a NullCoreServerDatabase. Its setter is internal, and
            // ServerSettings is built on the database current at this point.
            ServerDb = new NullCoreServerDatabase();
            var serverSetting = new ServerSetting(ServerDb.DbAccess);

            serverSetting.Initialize();
            ServerSettings = serverSetting;
            VersionManager = new VersionManager();

            // generate Machine
            var machine = States.MachineFactory.GetMachine(ApplicationMode);
            machine.ClientSupportedLocaleIds = clientSupportedLocaleIds;
            machine.Initialize();
            Machine = machine;
        }

        public void TryUnregisterOrphanedPush()
        {
            if (mUnregisterPushEvent == null)
                mUnregisterPushEvent = new ManualResetEvent(true);

            // Already running
            if (!mUnregisterPushEvent.WaitOne(0))
                return;

            // WaitOne(0) only tests the flag without blocking. Resetting it marks a pass as
            // running until the Set at the end of the worker.
            mUnregisterPushEvent.Reset();
            // The lambda is async void, so the thread ends at its first incomplete await and the
            // rest runs as a continuation; the flag, not the thread, tracks completion.
            new Thread(new ThreadStart(async () =>
            {
                var failed = false;
                var controller = new PushNotificationController();
                var registrations = controller.GetAllRegisteredServers();

                foreach (PushNotificationRegistrationsTable registration in registrations)
                {
                    // A registration is processed unless it belongs to the saved server while
                    // logged in. Example: logged in to server A with registrations for A and B,
                    // only B is unregistered and removed; when logged out, both are.
                    if (String.IsNullOrEmpty(AppSettings.SavedServerUri) || 
                        !AppSettings.IsLoggedIn ||
                        (registration.Uri != AppSettings.SavedServerUri && AppSettings.IsLoggedIn))
                    {
                        AdHocProxyConnectionAsync adHocConnection = new AdHocProxyConnectionAsync(registration.Uri, registration.Username,                                registration.Password, registration.Version);
                        adHocConnection.SetPhoneInformation(Machine.PhoneInformation);

                        var success = true;

                        // See if the device is registered for push notifications.
                        // If it is, unregister it, else do nothing.
                        GetRegisterEventArgs e = await controller.GetDeviceIsRegistered(adHocConnection);
                        var args = e;
                        // A device that is not registered counts as success when the query itself
                        // succeeded, so its stale row is still deleted.
                        if (args.IsSuccess && args.IsRegistered)
                        {
                            var result = await controller.UnRegisterDeviceFromFarm(adHocConnection, registration.Uri);
                            success = result;
                        }
                        else
                        {
                            success = args.IsSuccess;
                        }

                        // A row is deleted only after a successful unregister or check, so failed
                        // rows stay in the database for the retry.
                        if (success)
                        {
                            controller.DeleteRegistrationFromDb(registration);
                        }
                        else
                        {
                            failed = true;
                        }
                    }
                }

                // Any failure schedules another full pass: the work item, started on a ManualTimer
                // with 60000, calls this method again.
                if (failed)
                {
                    var ttimer = new Common.System.ManualTimer(true);
                    var worker = new Common.System.WorkItem1<object>();
                    worker.ActionEvent += (work, obj) =>
                    {
                        TryUnregisterOrphanedPush();
                    };
                    ttimer.Start(worker, 60000, false);
                }

                // Set last, after any retry is scheduled, so the later call finds the flag
                // signalled and is not turned away as already running.
                mUnregisterPushEvent.Set();
            })).Start();
        }

        /// <summary>
        /// Runs only while PluginHost is null, so repeated calls keep the first host;
        /// DestroyPlugins clears it to allow a rebuild.
        /// </summary>
        public void InitPlugins(string[] userRights, string[] licenseRights)
        {
            if (PluginHost == null)
            {
                Common.Util.D.LogD("InitPlugins - Start");

                PluginHost = new PluginsHost(mPluginsNamespace, Instance, true, userRights, licenseRights);
                PluginHost.Sort(new PluginOrder());

                // Must follow the PluginHost assignment so the loaded plugins receive the selected
                // locale.
                Instance.UpdateLocale(AppSettings.SelectedLocale);

                Common.Util.D.LogD("InitPlugins - End");
            }
        }

        public void DestroyPlugins()
        {
            if (PluginHost != null)
            {
                Common.Util.D.LogD("DestroyPlugins - Start");

                if (PluginHost != null)
                {
                    PluginHost.Dispose();
                    PluginHost = null;
                }

                Common.Util.D.LogD("DestroyPlugins - End");
            }

            // The vacuum runs on every call, even with no plugins loaded, and a failure is caught
            // so teardown continues.
            try
            {
                AppDb.DbAccess.Vacuum();
            }
            catch (Exception ex)
            {
                Common.Util.D.LogD("Failed to perform DB Vaccum: " + ex);
            }
        }

        public void InitServerPluginsInfo()
        {
            if (VersionManager != null)
            {
                VersionManager.InitServerPluginsInfo();
            }
        }

        /// <summary>
        /// The null check skips raising the event when nothing is subscribed.
        /// </summary>
        public void NotifyChangeLogCountChanged(ChangeLogCountUpdatedEventArgs args)
        {
            if (OnChangeLogCountUpdated != null)
                OnChangeLogCountUpdated(this, args);
        }

        public void NotifyAlarmCountChanged(NotificationCountChangedEventArgs args)
        {
            if (OnAlarmCountChanged != null)
                OnAlarmCountChanged(this, args);
        }

        public void SetPhoneInformation(IDictionary<string, string> phoneInfos)
        {
            Machine.PhoneInformation = phoneInfos;
        }

        /// <summary>
        /// These checks compare the build-time AppConstants with the company and product enums and
        /// do not depend on Initialize.
        /// </summary>
        public bool IsBDApp()
        {
            return AppConstants.COMPANY == ApplicationInfo.AppCompanyType.BD;
        }

        public bool IsBDPigApp()
        {
            return AppConstants.COMPANY == ApplicationInfo.AppCompanyType.BD && AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.Pig;
        }

        
        public bool IsBDPoultryApp()
        {
            return AppConstants.COMPANY == ApplicationInfo.AppCompanyType.BD && AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.Poultry;
        }

        public bool IsBDLayerApp()
        {
            return AppConstants.COMPANY == ApplicationInfo.AppCompanyType.BD && AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.Layer;
        }

        public bool IsVelraRixApp()
        {
            return AppConstants.COMPANY == ApplicationInfo.AppCompanyType.VELRARIX;
        }

        public bool IsMELVORIOPoultryApp()
        {
            return AppConstants.COMPANY == ApplicationInfo.AppCompanyType.MELVORIO && AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.Poultry;
        }

        public string GetPluginsNameSpace()
        {
            return mPluginsNamespace;
        }

        public void UpdateLocale(
            string localeString)
        {
            // new CultureInfo throws CultureNotFoundException for an unknown name, before any
            // culture is changed. The default thread culture set next applies to threads that have
            // not been given their own culture.
            Core.Resources.Strings.Strings.Culture = new CultureInfo(localeString);
            CultureInfo.DefaultThreadCurrentCulture = Core.Resources.Strings.Strings.Culture;
            // Plugins are updated only once InitPlugins has created the host, and InitPlugins
            // calls this method itself right after.
            if(PluginHost != null)
            {
                foreach(var entry in PluginHost.Plugins)
                {
                    entry.Value.UpdateLocale(localeString);
                }
            }
        }
        #endregion
    }
}
