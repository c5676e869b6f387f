/*
 * Reconnects after the device boots: on a boot-completed or quick-boot power-on broadcast it loads
 * the selected server profile and, when one exists and settings record a logged-in user, calls
 * Connect on the core state machine with that profile's address and credentials.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VELSANIA.Core;
using VELSANIA.Core.Main.Profile.Controller;
using VELSANIA.Core.Main.Profile.Model;
using VELSANIA.UI;

namespace VELSANIA.UI
{
    [BroadcastReceiver(Name="com.melvorio.fox.MOB.UI.BootBroadcastReceiver", Label="BootBroadcastReceiver")]
    [IntentFilter(new string[]{Intent.ActionBootCompleted, ActionQuickbootPowerOn})]
    public class BootBroadcastReceiver : BroadcastReceiver
    {
        private const string ActionQuickbootPowerOn = "android.intent.action.QUICKBOOT_POWERON";

        public override void OnReceive(Context context, Intent intent)
        {
            // The action is checked again in code, so any other intent reaching this receiver is
            // ignored.
            if (Intent.ActionBootCompleted.Equals(intent.Action) 
                || ActionQuickbootPowerOn.Equals(intent.Action))
            {
                VELSANIA.Core.Main.Setting.ApplicationSetting setting = CoreManager.Instance.AppSettings;
                ServerProfileController profileCtrl = new ServerProfileController();
                ServerProfileTable profile = profileCtrl.GetSelectedProfile();
                // No connection is attempted without a selected profile, or when the user was not
                // left logged in.
                if(profile != null && setting.IsLoggedIn)
                {
                    CoreManager.Instance.Machine.Connect(profile.Uri, profile.Username, profile.Password);
                }
            }
        }
    }
}
