/*
 * Base class for change-log entries shown as key/value grid cells. Each subclass sets a key
 * description in its constructor. In Initialize, it copies one field of a MasterChangesTable row
 * into a display string and a comparable raw value. CreateColumn turns the key description into a
 * grid column. CreateCell turns the stored values into a cell, so Initialize must run before
 * CreateCell for the cell to carry row data.
 */
using System;
using Android.Content;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.UI.Common.Controls.GridView;

namespace VELSANIA.UI.Main.ChangeLog
{
    public abstract class BaseChangeLogKv
    {
        protected Context Context { get; private set; }

        public virtual IKeyInfo KeyInfo { get; set; }

        private string mDisplayCategory = string.Empty;
        public virtual string DisplayCategory {
            get
            {
                return mDisplayCategory;
            }
            // A null assignment is stored as an empty string, so DisplayCategory never returns
            // null.
            protected set
            {
                if(mDisplayCategory != value)
                {
                    mDisplayCategory = value;
                }
                if(mDisplayCategory == null)
                {
                    mDisplayCategory = string.Empty;
                }
            }
        }

        private string mDisplayValue = string.Empty;
        public virtual string DisplayValue {
            get
            {
                return mDisplayValue;
            }
            // A null value is stored as an empty string, so cells built by CreateCell never get
            // null text.
            protected set
            {
                if(mDisplayValue != value)
                {
                    mDisplayValue = value;
                }
                if(mDisplayValue == null)
                {
                    mDisplayValue = string.Empty;
                }
            }
        }

        public virtual IComparable RawValue { get; protected set; }

        public int SortOrder { get; set; }

        /// <summary>
        /// The General category is set here because subclass constructors run after this one and
        /// copy DisplayCategory into KeyInfo.DisplayCategory.
        /// </summary>
        public BaseChangeLogKv(Context context)
        {
            Context = context;

            DisplayCategory = Strings.ChangeLogPropertyCategory_General;
        }

        /// <summary>
        /// Reads KeyInfo, so a subclass constructor must have assigned it first. isEntity chooses
        /// an entity column over an info column; both get the same id, name, label and value type.
        /// </summary>
        public GridColumnData CreateColumn(bool isEntity)
        {
            if (isEntity)
            {
                return new GridColumnEntity()
                {
                    Key = KeyInfo.Id,
                    Name = KeyInfo.Id,
                    DisplayName = KeyInfo.DisplayName,
                    DataType = KeyInfo.ValueType
                };
            }
            return new GridColumnInfo()
            {
                Key = KeyInfo.Id,
                Name = KeyInfo.Id,
                DisplayName = KeyInfo.DisplayName,
                DataType = KeyInfo.ValueType
            };
        }

        /// <summary>
        /// Uses whatever the last Initialize call stored. Before any call, Text is empty and
        /// RawValue is null.
        /// </summary>
        public virtual GridCellData CreateCell()
        {
            return new GridCellData()
            {
                Text = DisplayValue,
                RawValue = RawValue,
                Status = KeyValueStatus.Normal
            };
        }

        /// <summary>
        /// Implementations set DisplayValue and RawValue from a single field of the given row.
        /// </summary>
        public abstract void Initialize(MasterChangesTable changesInfo);
    }
}
