using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Survey.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Controller
{
    // The dashboard of one location: its fixed widgets, the widget groups the user added, and the key values named in KeyValue
    public class DashboardController : BaseSurveyController<DashboardLocalKeyInfosTable>
    {
        // The key infos of the fixed widgets, by name (the widgets' icons are those of these names)
        static readonly string[] DEFAULT_WIDGETS = { "BroilerGroupWeightAsHatched", "Humidity", "Temperature", "FeedTotalPerDay", "WaterPerAnimalYesterday", "BroilerGroupMortalityAsHatched" };

        public event Action<object, DashboardEventArgs> OnKeyValueData;

        public string LocationId { get; set; }

        public string[] KeyValue { get; set; }

        protected override string[] Locations
        {
            get { return new[] { LocationId }; }
        }

        public string GetLocationName(string locationId)
        {
            var location = CoreManager.Instance.ServerDb.DbAccess.Find<LocationsCacheTable>(l => l.Guid == locationId);
            return location == null ? string.Empty : location.DisplayName;
        }

        public void AddDashboardLocalKeyInfo(string key, string groupId)
        {
            CoreManager.Instance.ServerDb.DbAccess.Insert(new DashboardLocalKeyInfosTable
                {
                    Key = key,
                    KeyCategory = DashboardLocalKeyInfosTable.CUSTOM,
                    KeyCategoryGroup = groupId
                });
        }

        protected override List<LocalKeyInfosView> GetKeyInfos()
        {
            var dbAccess = CoreManager.Instance.ServerDb.DbAccess;
            var allKeyInfos = dbAccess.GetAllItems<KeyInfosCacheTable>();
            var widgets = dbAccess.GetAllItems<DashboardLocalKeyInfosTable>().Where(d => d.KeyCategory == DashboardLocalKeyInfosTable.DEFAULT).ToList();
            foreach (var name in DEFAULT_WIDGETS)
            {
                var keyInfo = allKeyInfos.FirstOrDefault(k => k.Name == name);
                if (keyInfo != null && !widgets.Any(w => w.Key == keyInfo.Id))
                {
                    dbAccess.Insert(new DashboardLocalKeyInfosTable { Key = keyInfo.Id, KeyCategory = DashboardLocalKeyInfosTable.DEFAULT, KeyCategoryGroup = DashboardLocalKeyInfosTable.DEFAULT });
                }
            }

            var keyInfos = GetLocalKeyInfos();
            var names = KeyValue ?? new string[0];
            foreach (var keyInfo in allKeyInfos.Where(k => names.Contains(k.Name) && !keyInfos.Any(s => s.Id == k.Id)))
            {
                keyInfos.Add(new LocalKeyInfosView { Id = keyInfo.Id, Name = keyInfo.Name, Category = keyInfo.Category });
            }
            return keyInfos;
        }

        protected override void OnData(BackgroundThreadRequestParam param, List<LocalKeyInfosView> keyInfos, bool refreshed)
        {
            var keyValues = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<SurveyKeyValuesCacheTable>()
                .Where(kv => kv.LocationGuid == LocationId).ToList();

            var keyValueData = new List<KeyValueDataSet>();
            foreach (var keyInfo in keyInfos)
            {
                var keyValue = keyValues.FirstOrDefault(kv => kv.KeyInfo == keyInfo.Id);
                if (keyValue != null)
                {
                    keyValueData.Add(new KeyValueDataSet
                        {
                            LocationGuid = keyValue.LocationGuid,
                            KeyInfo = keyValue.KeyInfo,
                            KeyInfoCategory = keyInfo.Category,
                            KeyInfoName = keyInfo.Name,
                            Value = keyValue.Value,
                            PreviousValue = keyValue.PreviousValue,
                            Guid = keyValue.Guid,
                            DisplayName = keyInfo.DisplayName,
                            HasRegistrations = keyValue.HasRegistrations
                        });
                }
            }

            this.BeginInvokeOnRespondThread(() =>
                {
                    var eventArgs = new DashboardEventArgs(this);
                    eventArgs.State = param.GetState();
                    eventArgs.ErrData = param.GetErrorData();
                    eventArgs.KeyValueData = keyValueData;

                    if (OnKeyValueData != null)
                    {
                        OnKeyValueData(this, eventArgs);
                    }
                });
        }
    }
}
