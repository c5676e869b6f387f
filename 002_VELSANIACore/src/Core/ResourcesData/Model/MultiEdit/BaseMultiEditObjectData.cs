/*
 * Holds the rows for editing properties across several selected objects: a Rows list, plus a
 * separate GroupRows list whose entries point to a parent property through ParentMetaId. A row is
 * identified by its object id joined with its property's metadata id. Changing a row's display
 * text or value marks it dirty for GetDirtyRows and GetDirtyGroupRows. Reading a row's
 * CurrentProperty first binds the row's Object into that property, so every lookup by metadata id
 * or key also refreshes that binding.
 */
using VELSANIA.Core.ResourcesData.Controller;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELSANIA.Core.ResourcesData.Model.MultiEdit
{
    public class BaseMultiEditObjectData<TObj>
    {
        private BaseObjProperty<TObj> CurrentObjProperty { get; set; }
        private List<BaseObjProperty<TObj>> SelectedProperties { get; set; }
        public List<SelectObjectsInfo> SelectedObjects { get; set; }

        public List<MultiEditRowData<TObj>> Rows { get; set; }
        public List<MultiEditRowData<TObj>> GroupRows { get; set; }

        /// <summary>
        /// The supplied property and object lists are stored as given, not copied, so later changes
        /// by the caller show through the getters.
        /// </summary>
        public BaseMultiEditObjectData(BaseObjProperty<TObj> currentProperty, List<BaseObjProperty<TObj>> selectedProperties, List<SelectObjectsInfo> selectedObjects)
        {
            Rows = new List<MultiEditRowData<TObj>>();
            GroupRows = new List<MultiEditRowData<TObj>>();
            CurrentObjProperty = currentProperty;
            SelectedProperties = selectedProperties;
            SelectedObjects = selectedObjects;
        }

        public BaseObjProperty<TObj> GetCurrentProperty()
        {
            return CurrentObjProperty;
        }
        /// <summary>
        /// Returns true here; derived classes may override it.
        /// </summary>
        public virtual bool IsAbleSetForAll { get { return true; } }

        public List<BaseObjProperty<TObj>> GetSelectedProperties()
        {
            return SelectedProperties;
        }

        public List<SelectObjectsInfo> GetSelectedObjects()
        {
            return SelectedObjects;
        }

        public int GetRowCount()
        {
            return Rows.Count();
        }

        public List<MultiEditRowData<TObj>> GetAllRows()
        {
            return Rows;
        }

        /// <summary>
        /// Key is computed on each comparison through CurrentProperty, so every row needs a
        /// property with metadata for this scan to finish.
        /// </summary>
        public MultiEditRowData<TObj> GetRow(string key)
        {
            return Rows.FirstOrDefault(i => i.Key == key);
        }

        public List<MultiEditRowData<TObj>> GetRowsWithMetaId(string metaId)
        {
            return Rows.Where(p => p.CurrentProperty.Metadata.Id == metaId).ToList();
        }

        public List<MultiEditRowData<TObj>> GetRowsWithObjectId(string objId)
        {
            return Rows.Where(p => p.ObjId == objId).ToList();
        }

        public List<MultiEditRowData<TObj>> GetRowsWithKeyMetaIdAndObjectId(string metaId, string objId)
        {
            return Rows.Where(p => (p.CurrentProperty.Metadata.Id == metaId && p.ObjId == objId)).ToList();
        }

        /// <summary>
        /// ElementAt throws ArgumentOutOfRangeException for an index outside the list, unlike the
        /// key lookups, which return null.
        /// </summary>
        public BaseObjProperty<TObj> GetRowCurrentProperty(int index)
        {
            return Rows.ElementAt(index).CurrentProperty;
        }

        public MultiEditRowData<TObj> IndexOf(int index)
        {
            return Rows.ElementAt(index);
        }

        public List<MultiEditRowData<TObj>> GetDirtyRows()
        {
            var rows = Rows.Where(t => t.IsDirty).ToList();
            return rows;
        }

        //for group
        public List<MultiEditRowData<TObj>> GetAllGroupRows()
        {
            return GroupRows;
        }

        public MultiEditRowData<TObj> GetGroupRow(string key)
        {
            return GroupRows.FirstOrDefault(i => i.Key == key);
        }

        public List<MultiEditRowData<TObj>> GetGroupRows(string parentMetaId)
        {
            // Collects the group rows under one parent property, matched by ParentMetaId rather
            // than by their own metadata id.
            return GroupRows.Where(p => p.ParentMetaId == parentMetaId).ToList();
        }

        public List<MultiEditRowData<TObj>> GetGroupRowsWithObjectId(string objId)
        {
            return GroupRows.Where(p => p.ObjId == objId).ToList();
        }

        public List<MultiEditRowData<TObj>> GetGroupRowsWithMetaId(string metaId)
        {
            return GroupRows.Where(p => p.CurrentProperty.Metadata.Id == metaId).ToList();
        }

        public List<MultiEditRowData<TObj>> GetDirtyGroupRows()
        {
            var dgRows = GroupRows.Where(s => s.IsDirty).ToList();
            return dgRows;
        }
    }

    public class MultiEditRowData<TObj>
    {
        private BaseObjProperty<TObj> mCurrentProperty;
        private string mDisplayText;
        private string mDisplayValue;
        private string mOldDisplayValue;
        private string mParentMetaId;
        private TObj mObject;

        /// <summary>
        /// Plain concatenation: ObjId 7 and metadata id 12 give the key 712.
        /// </summary>
        public string Key { get { return ObjId + CurrentProperty.Metadata.Id; } }

        public string ObjId { get; set; }
        public BaseObjProperty<TObj> CurrentProperty
        {
            get
            {
                // Binds the current Object into the property on every read, so the property sees
                // the object even when Object was set after CurrentProperty. mCurrentProperty must
                // be set before any read, including reads made through Key and ValueType.
                mCurrentProperty.Obj = mObject;
                return mCurrentProperty;
            }
            set
            {
                mCurrentProperty = value;
            }
        }
        /// <summary>
        /// Set by the DisplayText and DisplayValue setters only; assigning OldDisplayValue,
        /// ParentMetaId or Object leaves it unchanged.
        /// </summary>
        public bool IsDirty { get; set; }
        public string DisplayText
        {
            get { return mDisplayText; }
            set
            {
                mDisplayText = value;
                IsDirty = true;
            }
        }

        public string DisplayValue
        {
            get { return mDisplayValue; }
            set
            {
                mDisplayValue = value;
                IsDirty = true;
            }
        }

        public string OldDisplayValue
        {
            get { return mOldDisplayValue; }
            set
            {
                mOldDisplayValue = value;
            }
        }

        public ValueDataType ValueType
        {
            get { return CurrentProperty.Metadata.ValueType; }
        }

        public string ParentMetaId
        {
            get { return mParentMetaId; }
            set
            {
                mParentMetaId = value;
            }
        }

        public TObj Object
        {
            get { return mObject; }
            set
            {
                mObject = value;
            }
        }
    }
}
