/*
 * Declares read and write access to the open application settings, such as the saved server, user,
 * password and login state, plus Update, Reset and an OnSettingChanged event carrying
 * SettingEventArgs.
 */
using System;

namespace VELSANIA.Core.Main.Setting
{
    public interface ISettingController
    {
        event Action<object, SettingEventArgs> OnSettingChanged;

        #region Open Settings

        string DBVersion { get; set; }

        string SavedServerUri { get; set; }

        string SavedUser { get; set; }

        string SavedPassword { get; set; }

        int SelectedServerProfileId { get; set; }

        bool IsLoggedIn { get; set; }

        void Update();

        bool NeedPromptToc { get; set; }

        void Reset();

        #endregion Open Settings
    }
}
