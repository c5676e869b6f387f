using System;
using Android.OS;
using android.slidingmenu.lib;
using Common.Helper;
using Common.Plugins;
using VELSANIA.Core;

namespace VELSANIA.UI.Plugins
{
	/// <summary>
	/// A plugin with screens: a left-menu row (category, name, icons) that invokes its first screen. It is supported
	/// when its core plugin is.
	/// </summary>
	public abstract class BaseUIPlugin : IUIPlugin
	{
		public string Name { get; set; }

		public string Category { get; set; }

		public PluginSupportedState SupportedState { get; set; }

		public abstract string DisplayCategory { get; }

		public abstract string DisplayName { get; }

		public abstract string DisplayIconPath { get; }

		public abstract string DisabledDisplayIconPath { get; }

		public virtual string DisplayCategoryIconPath
		{
			get { return string.Empty; }
		}

		public virtual bool IsVisible
		{
			get { return true; }
		}

		public abstract IPlugin CorePlugin { get; }

		public virtual bool HasWizard
		{
			get { return false; }
		}

		public virtual int WizardPageCount
		{
			get { return 0; }
		}

		public abstract void Invoke(PluginsHost host, object param);

		public virtual void OnWizardStarts(PluginsHost host, PluginsHost.WizardInfo info, Action startPrevious, Action startNext, Action exit, object param)
		{
		}

		public virtual void OnCreated(PluginsHost host, object userParam, bool toInitialize)
		{
		}

		public virtual void OnDestroyed(PluginsHost host)
		{
		}

		public virtual void OnReset(PluginsHost host)
		{
		}

		public virtual void OnClearData(PluginsHost host, PluginClearReason reason)
		{
		}

		public virtual void OnPreparePreload(PluginsHost host)
		{
		}

		public virtual PluginSupportedState GetPluginSupportedState()
		{
			var core = CorePlugin;
			return core == null ? PluginSupportedState.Supported : core.GetPluginSupportedState();
		}

		public virtual void UpdateLocale(string localeString)
		{
		}

		/// <summary>
		/// A push notification for this plugin was opened (its extras).
		/// </summary>
		public virtual void HandleNotificationIntent(Bundle bundle)
		{
		}

		/// <summary>
		/// The plugin's cached data expires after the refresh rate the user set (a manual refresh rate: never).
		/// </summary>
		protected void UpdateCacheDuration(CacheManager cacheManager)
		{
			cacheManager.CacheDuration = TimeSpan.FromMilliseconds(CoreManager.Instance.AppSettings.RefreshRateInterval).TotalMinutes;
		}

		/// <summary>
		/// Shows the plugin's screen as the Invoke parameter says.
		/// </summary>
		protected void SwitchContent(ISlidingFragment fragment, object param)
		{
			var invokeParam = (PluginInvokeParam)param;
			invokeParam.Activity.SwitchContent(fragment, invokeParam.ChangeType);
		}
	}
}
