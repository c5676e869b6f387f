using System.Collections.Generic;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
    /// <summary>
    /// A location and its key values (cells by key info id).
    /// </summary>
    public class KeyValuesRowData : IKeyValuesRowData
    {
        public KeyValuesRowData()
        {
            Visible = true;
            Cells = new Dictionary<string, IKeyValuesCellData>();
        }

        public string Origin { get; set; }
        public string LocationId { get; set; }
        public string LocationName { get; set; }
        public string LocationFarmName { get; set; }
        public string LocationFullName { get; set; }
        public string LocationFullParentName { get; set; }
        public string LocationParentName { get; set; }
        public string LocationType { get; set; }
        public string LocationIcon { get; set; }
        public string LocationAlarmIcon { get; set; }
        public bool HasAlarm { get; set; }
        public IDictionary<string, IKeyValuesCellData> Cells { get; set; }
        public bool Visible { get; set; }

        public IKeyValuesRowData Clone()
        {
            return (IKeyValuesRowData)MemberwiseClone();
        }
    }
}
