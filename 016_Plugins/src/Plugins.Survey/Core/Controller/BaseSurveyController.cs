using System;
using System.Collections.Generic;
using System.Linq;
using Common.Data;
using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Controller
{
    // What the survey screens and the dashboard share: the key infos selected in a local table, and their key values
    public abstract class BaseSurveyController<TLocalKeyInfos> : IRequestRespond where TLocalKeyInfos : ILocalKeyInfos, new()
    {
        public event Action<object, KeyInfoEventArgs> OnKeyInfo;

        protected virtual string[] Locations
        {
            get { return null; }
        }

        public void GetData(bool forceRefresh)
        {
            var param = new BackgroundThreadRequestParam();
            SecurityAccessController.AddCommand(param);
            new KeyValuesController().AddCommand(param);

            param.Extra = forceRefresh;
            this.BeginInvokeOnRequestThread(GetDataAction, CancelAction, param);
        }

        private void GetDataAction(BackgroundThreadRequestParam param)
        {
            OnDataLoading();

            // The key infos are loaded first: the key values asked for are those of the selected key infos
            var refresh = (bool)param.Extra;
            var keyInfoCommands = param.Commands.Values.ToList();
            if (refresh && !Execute(keyInfoCommands))
            {
                return;
            }

            var keyInfos = GetKeyInfos();
            if (refresh)
            {
                if (keyInfos.Count > 0)
                {
                    var command = new GetSurveyKeyValuesCommand(keyInfos.Select(k => k.Category).Distinct().ToArray(),
                                                                keyInfos.Select(k => k.Name).Distinct().ToArray(), Locations);
                    param.AddCommand(RefreshType.Force, GetSurveyKeyValuesCommand.CommandName, command);
                }
                AddCommands(param, keyInfos);

                if (!Execute(param.Commands.Values.Except(keyInfoCommands).ToList()))
                {
                    return;
                }
                if (!param.HasError())
                {
                    KeyValuesController.IsKeyInfoLoaded = true;
                }
            }

            OnData(param, keyInfos, refresh);
        }

        protected virtual void OnDataLoading()
        {
        }

        protected virtual void AddCommands(BackgroundThreadRequestParam param, List<LocalKeyInfosView> keyInfos)
        {
        }

        protected abstract List<LocalKeyInfosView> GetKeyInfos();

        protected abstract void OnData(BackgroundThreadRequestParam param, List<LocalKeyInfosView> keyInfos, bool refreshed);

        protected List<LocalKeyInfosView> GetLocalKeyInfos()
        {
            return CoreManager.Instance.ServerDb.DbAccess.GetView<LocalKeyInfosView>(typeof(TLocalKeyInfos).Name).ToList();
        }

        public void GetAllKeyInfo(KeyInfoLevel level, string[] valueTypes)
        {
            this.BeginInvokeOnRequestThread(() =>
            {
                var arg = new KeyInfoEventArgs(this);
                arg.KeyInfoData = KeyInfoData.ParseFromDb(typeof(TLocalKeyInfos).Name, level, valueTypes);
                this.BeginInvokeOnRespondThread(() =>
                {
                    if (OnKeyInfo != null)
                        OnKeyInfo(this, arg);
                });
            });
        }

        public void RemoveLocalKeyInfo(string key)
        {
            var whereClause = new WhereCondition();
            whereClause.AddWhere<TLocalKeyInfos>(x => x.Key, WhereCondition.TypeExpression.IsEqual, key);
            CoreManager.Instance.ServerDb.DbAccess.Delete<TLocalKeyInfos>(whereClause);
        }

        public void CancelRequests()
        {
            this.CancelPendingRequests();
        }

        protected static bool Execute(IEnumerable<APICommand> commands)
        {
            foreach (var command in commands)
            {
                command.Execute();
                if (command.Result.IsCancelled)
                {
                    return false;
                }
            }
            return true;
        }

        protected void CancelAction(BackgroundThreadRequestParam param)
        {
            param.CancelCommands();
        }
    }
}
