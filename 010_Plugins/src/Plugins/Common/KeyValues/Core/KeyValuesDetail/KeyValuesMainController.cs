using System;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Controller.KeyValuesDetail
{
    /// <summary>
    /// The key infos of a category by display group (the summary list a detail screen is opened from), after
    /// loading the key infos from the server when they are not loaded yet.
    /// </summary>
    public class KeyValuesMainController : IRequestRespond
    {
        private static readonly string[] sKeyValueTypes = { "Actual", "Historized", "None" };
        private readonly string mCategory;

        public event EventHandler<KeyInfoEventArgs> OnKeyInfoData;

        public KeyValuesMainController(string category)
        {
            mCategory = category;
        }

        public void CancelRequests()
        {
            this.CancelPendingRequests();
        }

        public void GetAllKeyInfo(KeyInfoLevel level)
        {
            var param = new BackgroundThreadRequestParam();
            new KeyValuesController().AddCommand(param);
            param.Extra = level;
            this.BeginInvokeOnRequestThread(GetAllKeyInfoAction, CancelAction, param);
        }

        private void GetAllKeyInfoAction(BackgroundThreadRequestParam param)
        {
            foreach (var command in param.Commands)
            {
                command.Value.Execute();
                if (command.Value.Result.IsCancelled)
                {
                    return;
                }
            }

            if (param.Commands.Count > 0 && !param.HasError())
            {
                KeyValuesController.IsKeyInfoLoaded = true;
            }

            var args = new KeyInfoEventArgs(this);
            args.State = param.GetState();
            args.ErrData = param.GetErrorData();
            args.KeyInfoData = KeyInfoData.ParseFromDb(null, (KeyInfoLevel)param.Extra, sKeyValueTypes, mCategory);

            this.BeginInvokeOnRespondThread(() =>
            {
                if (OnKeyInfoData != null)
                {
                    OnKeyInfoData(this, args);
                }
            });
        }

        private void CancelAction(BackgroundThreadRequestParam param)
        {
            param.CancelCommands();
        }
    }
}
