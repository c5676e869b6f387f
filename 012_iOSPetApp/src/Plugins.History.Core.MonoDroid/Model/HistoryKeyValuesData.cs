using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Core.Main.Session.Model;

namespace VELSANIA.Plugins.History.Core.Model
{
    /// <summary>
    /// The history screen's pages: the locations that have history key values, in the farm's order; pens only when shown.
    /// </summary>
    public class HistoryKeyValuesData
    {
        public List<HistoryLocation> Locations { get; private set; }

        public HistoryKeyValuesData()
        {
            Locations = new List<HistoryLocation>();
        }

        public static HistoryKeyValuesData ParseFromDB(bool showPen)
        {
            var data = new HistoryKeyValuesData();
            var keyValues = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<HistoryKeyValuesCacheTable>();
            foreach (var location in CoreManager.Instance.ServerDb.DbAccess.GetAllItems<LocationsCacheTable>())
            {
                var locationKeyValues = keyValues.Where(k => k.LocationId == location.Guid).ToList();
                if (locationKeyValues.Count == 0 || (!showPen && location.Type == "Pen"))
                {
                    continue;
                }
                data.Locations.Add(new HistoryLocation
                {
                    LocationId = location.Guid,
                    LocationFullName = location.FullName,
                    LocationType = location.Type,
                    KeyValues = locationKeyValues
                });
            }
            return data;
        }
    }
}
