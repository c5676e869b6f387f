/*
 * Declares what a core machine exposes: its connection, data loader, current state, task
 * scheduler, and preload and change managers. It also exposes the connection and session settings
 * such as mock mode, auto login and server time difference. It raises events when the state or
 * preload status changes and when the user is inactive. Its calls initialize, connect, disconnect,
 * make requests and uploads, cancel them, and manage the user inactivity timer.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.DataProvider;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.Main.Preload;
using VELSANIA.Core.Main.Session;
using VELSANIA.Core.Main.TaskScheduler;
using VELSANIA.Core.States;

namespace VELSANIA.Core
{
    public interface ICoreMachine
    {
        #region Properties

        BaseConnectionAsync Connection { get; }

        DataLoader Loader { get; }

        IDictionary<string, string> PhoneInformation { get; set; }

        BaseCoreState State { get; set; }

        string[] ClientSupportedLocaleIds { get; set; }

        long ServerTimeDifference { get; set; }

        bool AutoLogin { get; set; }

        bool IsMock { get; set; }

        bool IsOnline { get; }

        bool IsServerClientSameTimeZone { get; }

        DateTimeOffset LastLoginDateTime { get; }

        bool IsSameServer { get; set; }

        ITaskScheduler TaskScheduler { get; }

        PreloadManager PreloadManager { get; }

        ChangesManager ChangesManager { get; }

        #endregion

        #region Events

        event Action<object, CoreStateChangedEventArgs> StateChanged;

        event Action<object, bool> PreloadStateChanged;

        event Action OnUserInactivity;

        #endregion

        #region Methods

        void Initialize();

        /// <summary>
        /// When left out, detector defaults to null and autoLogin to true.
        /// </summary>
        void Connect(string url, string username, string password, IConnectionDetector detector = null, bool autoLogin = true);

        void Disconnect();

        object Request(string path, string parameters, AsyncCallback callback, object userState, bool isUriWithVersion = true);

        object Upload(string method, string path, string data, AsyncCallback callback, object userState);

        void CancelRequest(object handler);

        void HandleOnUserInteraction();

        void RestartUserInactivityTimer(bool forceRestart = true);

        bool IsAutoLogoutTimerExpired();

        #endregion
    }
}
