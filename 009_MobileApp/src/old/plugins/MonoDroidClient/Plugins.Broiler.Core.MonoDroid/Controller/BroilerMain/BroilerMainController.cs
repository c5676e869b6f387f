/*
 * Loads all key info for the Broiler product category on a background thread and reports it
 * through OnBroilerKeyInfoData on the respond thread.
 */
using System;
using VELSANIA.Core;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Broiler.Core.Controller.BroilerMain
{
	public class BroilerMainController : IRequestRespond
	{
		public BroilerMainController()
		{
			this.Settings = BroilerSetting.Instance;
			// Initialize returns at once after its first call, so creating several controllers
			// loads the shared settings only once.
			this.Settings.Initialize();
		}

		public BroilerSetting Settings { get; private set; }

		public EventHandler<KeyInfoEventArgs> OnBroilerKeyInfoData;

		public void CancelRequests()
		{
			this.CancelPendingRequests();
		}

		public void GetAllKeyInfo(KeyInfoLevel level)
		{
			var m = new BackgroundThreadRequestParam();
			var k = new KeyValuesController();
			k.AddCommand(m);
			// Extra carries the level to the background action, which casts it back.
			m.Extra = level;
			this.BeginInvokeOnRequestThread(this.GetAllKeyInfoAction, this.CancelAction, m);
		}

		private void GetAllKeyInfoAction(BackgroundThreadRequestParam param)
		{
			foreach (var keyValue in param.Commands)
			{
				keyValue.Value.Execute();
				// A cancelled command ends the action at once, and no event is raised.
				if (keyValue.Value.Result.IsCancelled)
				{
					return;
				}
			}

			// Key info is marked loaded only if there was at least one command and none failed.
			// The data is still read from the database when this flag is not set.
			if (param.Commands.Count > 0 && !param.HasError())
			{
				KeyValuesController.IsKeyInfoLoaded = true;
			}
			var level = (KeyInfoLevel)param.Extra;
			var display = new[] { "Actual", "None" };
			var arg = new KeyInfoEventArgs(null);
			arg.KeyInfoData = KeyInfoData.ParseFromDb(null, level, display, "BroilerProdCategory");

			this.BeginInvokeOnRespondThread(() =>
			{
				if (this.OnBroilerKeyInfoData != null) this.OnBroilerKeyInfoData(this, arg);
			});
		}

		private void CancelAction(BackgroundThreadRequestParam param)
		{
			param.CancelCommands();
		}
	}
}
