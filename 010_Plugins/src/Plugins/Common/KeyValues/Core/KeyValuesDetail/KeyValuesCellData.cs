using System.Collections.Generic;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
    /// <summary>
    /// A key value of a location as a detail screen shows it ("---" until the server has sent it).
    /// </summary>
    public class KeyValuesCellData : IKeyValuesCellData
    {
        public KeyValuesCellData()
        {
            HyperLinks = new List<IKeyValuesHyperLinkData>();
            Text = "---";
        }

        public string Guid { get; set; }
        public string KeyInfoName { get; set; }
        public string KeyInfoCategory { get; set; }
        public string KeyInfoDisplayName { get; set; }
        public string KeyInfoDisplayGroup { get; set; }
        public string KeyInfoDisplayCategory { get; set; }
        public string KeyInfoValueType { get; set; }
        public string KeyInfoIcon { get; set; }
        public string KeyInfoValueTypeIcon { get; set; }
        public string Value { get; set; }
        public string Unit { get; set; }
        public string UnitId { get; set; }
        public string Text { get; set; }
        public string Icon { get; set; }
        public bool HasIcon { get { return !string.IsNullOrEmpty(Icon); } }
        public string Color { get; set; }
        public bool HasColor { get { return !string.IsNullOrEmpty(Color); } }
        public string Description { get; set; }
        public IList<IKeyValuesHyperLinkData> HyperLinks { get; set; }
        public bool HasRegistrations { get; set; }
        public object UserState { get; set; }
        public bool ReadOnly { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public bool HasMinMax { get; set; }
        public int Precision { get; set; }
    }
}
