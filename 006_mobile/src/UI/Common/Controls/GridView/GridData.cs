/*
 * Defines the plain records a grid is built from: rows that hold cells keyed by column key, cells
 * that carry display text, a sortable raw value and optional icons, and columns that carry a sort
 * direction and labels. GridDataSet sorts on a cell's RawValue and filters on its Text. The list
 * adapter reads Text, the icons and each column's display name.
 */
using Android.Graphics;
using VELSANIA.Core.ResourcesData.Model;
using System;
using System.Collections.Generic;

namespace VELSANIA.UI.Common.Controls.GridView
{
    public class GridRowData
    {
        public int Position { get { return mPosition; } }
        public string Id { get; private set; }
        public bool Visible { get; set; }
        public string Category { get; set; }
        public Dictionary<string, GridCellData> Cells { get; set; }
        public ObjStatus Status { get; set; }

        /// <summary>
        /// Fixed at construction, so it does not change when sorting reorders the row sequence in
        /// GridDataSet.
        /// </summary>
        private readonly int mPosition;

        public GridRowData(string id, int position)
        {
            Id = id;
            mPosition = position;
            Cells = new Dictionary<string, GridCellData>();
            // New rows start visible, so a data set with no filter applied shows every row.
            Visible = true;
        }
    }

    public class GridCellData
    {
        /// <summary>
        /// Sentinel icon value. HasIcon1 and HasIcon2 are false while the matching icon equals it,
        /// and the constructor sets both icons to it.
        /// </summary>
        public const int NO_ICON = -1;

        public string KeyValueId { get; set; }
        public string KeyInfoId { get; set; }
        public bool HasIcon1
        {
            get { return Icon1 != NO_ICON; }
        }
        public int Icon1 { get; set; }
        public bool HasIcon2
        {
            get { return Icon2 != NO_ICON; }
        }
        public int Icon2 { get; set; }
        public KeyValueStatus Status { get; set; }
        public string Text { get; set; }
        public IComparable RawValue { get; set; }
        public bool EnableTap { get; set; }

        public GridCellData()
        {
            this.Icon1 = NO_ICON;
            this.Icon2 = NO_ICON;
            this.Text = string.Empty;
            // RawValue is what sorting compares through the supplied comparer, while Text is what
            // filtering and display use, so both start empty rather than null.
            this.RawValue = string.Empty;
            this.EnableTap = false;
        }
    }

    public abstract class GridColumnData
    {
        /// <summary>
        /// Null means the column is not a sort key. True sorts ascending and false sorts
        /// descending, as DoSort reads it.
        /// </summary>
        public bool? SortRow { get; set; }
        public string Key { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public int Width { get; set; }
        public bool IsEntity { get; protected set; }
        public string FilterString { get; set; }
        public string DataType { get; set; }

        protected GridColumnData()
        {
        }
    }

    public class GridColumnEntity : GridColumnData
    {
        public GridColumnEntity()
        {
            IsEntity = true;
            SortRow = true;
        }
    }

    public class GridColumnInfo : GridColumnData
    {
        public GridColumnInfo()
        {
            IsEntity = false;
        }
    }

    public class ColumnHeaderClickEventArgs : EventArgs
    {
        public GridColumnData Column { get; set; }

        public ColumnHeaderClickEventArgs()
        { }

        public ColumnHeaderClickEventArgs(GridColumnData data)
        {
            Column = data;
        }
    }
}
