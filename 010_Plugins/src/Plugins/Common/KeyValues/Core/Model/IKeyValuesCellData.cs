/*
 * Contract for one cell in the key values grid. It combines the describing key info fields with
 * the cell's own value, unit, text, icon and color. It also carries editing limits, namely
 * ReadOnly, Min, Max, HasMinMax and Precision, plus an arbitrary user state and a list of
 * hyperlinks.
 */
using Common.Data;
using System;
using System.Collections.Generic;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
    public interface IKeyValuesCellData
    {
        string Guid { get; set; }
        string KeyInfoName { get; set; }
        string KeyInfoCategory { get; set; }
        string KeyInfoDisplayName { get; set; }
        string KeyInfoDisplayGroup { get; set; }
        string KeyInfoDisplayCategory { get; set; }
        string KeyInfoValueType { get; set; }
        string KeyInfoIcon { get; set; }
        string KeyInfoValueTypeIcon { get; set; }
        string Value { get; set; }
        string Unit { get; set; }
        string Text { get; set; }
        string Icon { get; set; }
        string Color { get; set; }
        string Description { get; set; }
        object UserState { get; set; }
        /// <summary>
        /// HasIcon and HasColor have no setter, so implementers must derive them, presumably from
        /// Icon and Color.
        /// </summary>
        bool HasIcon { get; }
        bool HasColor { get; }
        bool ReadOnly { get; set; }
        double Min { get; set; }
        double Max { get; set; }
        bool HasMinMax { get; set; }
        int Precision { get; set; }
        string UnitId { get; set; }
        IList<IKeyValuesHyperLinkData> HyperLinks { get; set; }
        bool HasRegistrations { get; set; }
    }
}
