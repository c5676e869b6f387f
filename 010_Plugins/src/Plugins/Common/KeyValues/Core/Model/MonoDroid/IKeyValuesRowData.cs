/*
 * Contract for one row of the key values grid. It pairs the describing location fields, including
 * alarm state, with the row's cells and a visibility flag.
 */
using Common.Data;
using System.Collections.Generic;


namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
    public interface IKeyValuesRowData
    {
        //Location
        string Origin { get; set; }
        string LocationId { get; set; }
        string LocationName { get; set; }
        string LocationFarmName { get; set; }
        string LocationFullName { get; set; }
        string LocationFullParentName { get; set; }
        string LocationParentName { get; set; }
        string LocationType { get; set; }
        string LocationIcon { get; set; }
        string LocationAlarmIcon { get; set; }
        bool HasAlarm { get; set; }
        //KeyInfo
        IDictionary<string, IKeyValuesCellData> Cells { get; set; }
        /// <summary>
        /// Clone returns a new row through the interface, which lets callers copy a row without
        /// knowing its concrete type.
        /// </summary>
        IKeyValuesRowData Clone();
        bool Visible { get; set; }
    }
}
