/*
 * Holds the rows and columns of a key-values table for display and maps visible positions to rows.
 * Rows keeps every row, including hidden ones. VisibleRowIndex maps the n-th visible row to its
 * index in Rows and is rebuilt whenever Rows is assigned or AdjustIndexUponVisibility is called.
 * After changing a row's Visible flag, call AdjustIndexUponVisibility before using RowCount or
 * VisibleRow. The row, column, cell and hyperlink classes are plain data holders for that table.
 */
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELSANIA.Plugins.Broiler.Core.Model
{
    public class BroilerDataSet : IUIKeyValuesDataSet
    {
        public BroilerDataSet()
        {
            // The index dictionary must exist before Rows is assigned, because the Rows setter
            // clears and refills it.
            VisibleRowIndex = new Dictionary<int, int>();
            Rows = new List<IKeyValuesRowData>();
            Columns = new List<IKeyValuesColumnData>();
        }

        private IEnumerable<IKeyValuesRowData> mRows;

        public IEnumerable<IKeyValuesRowData> Rows
        {
            get
            {
                return mRows;
            }

            set
            {
                mRows = value;
                // Rebuilding here keeps RowCount and VisibleRow consistent with the newly assigned
                // rows.
                AdjustIndexUponVisibility();
            }
        }

        public IEnumerable<IKeyValuesRowData> VisibleRows
        {
            get
            {
                // This is filtered on each enumeration, so unlike RowCount it always reflects the
                // current Visible flags.
                return mRows.Where(r => r.Visible);
            }
        }
        public IEnumerable<IKeyValuesColumnData> Columns { get; set; }

        IDictionary<int, int> VisibleRowIndex { get; set; }

        public int RowCount
        {
            get
            {
                // This counts entries in the visible-row index, not all rows.
                return VisibleRowIndex.Count;
            }
        }
        public IKeyValuesRowData VisibleRow(int position)
        {
            // The row's index in Rows is looked up, then reached with ElementAt; a position
            // outside 0 to RowCount-1 throws KeyNotFoundException.
            return mRows.ElementAt(VisibleRowIndex[position]);
        }

        /// <summary>
        /// Rows with Visible true, false, true give the index {0 to 0, 1 to 2}, so RowCount is 2
        /// and VisibleRow(1) returns the third row.
        /// </summary>
        public void AdjustIndexUponVisibility()
        {
            VisibleRowIndex.Clear();

            int kVisible = 0;
            int k = 0;
            foreach (var item in mRows)
            {
                if (item.Visible)
                {
                    VisibleRowIndex.Add(kVisible, k);
                    kVisible++;
                }
                k++;
            }
        }
    }

    public class BroilerColumnData : IKeyValuesColumnData
    {
        public BroilerColumnData()
        {
        }
        public int SortOrder { get; set; }
        public string Key { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public int Width { get; set; }
    }

    public class BroilerRowData : IKeyValuesRowData
    {
        public BroilerRowData()
        {
            // New rows start visible with an empty cell map.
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

        /// <summary>
        /// The clone shares this row's Cells dictionary, so editing a cell through either row
        /// changes both.
        /// </summary>
        public IKeyValuesRowData Clone()
        {
            var Row = new BroilerRowData
            {
                LocationId = this.LocationId,
                LocationName = this.LocationName,
                LocationFarmName = this.LocationFarmName,
                LocationFullName = this.LocationFullName,
                LocationFullParentName = this.LocationFullParentName,
                LocationParentName = this.LocationParentName,
                LocationType = this.LocationType,
                LocationIcon = this.LocationIcon,
                LocationAlarmIcon = this.LocationAlarmIcon,
                HasAlarm = this.HasAlarm,
                Cells = this.Cells,
                Visible = this.Visible
            };
            return Row;
        }
    }

    public class BroilerCellData : IKeyValuesCellData
    {
        public BroilerCellData()
        {
            HyperLinks = new List<IKeyValuesHyperLinkData>();
            // A new cell shows "---" until its text is set, the same placeholder the detail query
            // uses for a missing value.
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
        /// <summary>
        /// HasIcon and HasColor are derived from Icon and Color, and null and empty both count as
        /// absent.
        /// </summary>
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

    public class BroilerHyperLinkData : IKeyValuesHyperLinkData
    {
        public BroilerHyperLinkData()
        {
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public string Uri { get; set; }
    }
}
