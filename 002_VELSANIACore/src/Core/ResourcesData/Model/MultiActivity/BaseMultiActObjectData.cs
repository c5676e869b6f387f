/*
 * Builds row models over a set of selected objects in two forms: an older one keyed on table
 * objects and a newer one keyed on object ids. Each row records display text and value, the object
 * it belongs to and its activity data. Every setter of those four marks the row dirty, so callers
 * can later collect only the rows that changed. The container classes keep the selected objects
 * and the row list, answer counts and object-id lookups, and return dirty rows or their objects.
 */
using VELSANIA.Core.ResourcesData.Controller;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELSANIA.Core.ResourcesData.Model.MultiActivity
{
    public class BaseMultiActObjectDataOld<TKeyInfo> where TKeyInfo : IKeyInfo, new()
    {
        private IEnumerable<SelectObjectsInfoOld> SelectedObjects { get; set; }
        private List<MultiActRowDataOld<TKeyInfo>> Rows { get; set; }

        public BaseMultiActObjectDataOld(IEnumerable<SelectObjectsInfoOld> selectedObjects)
        {
            Rows = new List<MultiActRowDataOld<TKeyInfo>>();
            SelectedObjects = selectedObjects;
        }

        /// <summary>
        /// Returns true here; derived classes may override it to return false.
        /// </summary>
        public virtual bool IsAbleSetForAll { get { return true; } }

        public IEnumerable<SelectObjectsInfoOld> GetSelectedObjects()
        {
            return SelectedObjects;
        }

        public int GetRowCount()
        {
            return Rows.Count();
        }

        /// <summary>
        /// Returns the live list, so changes made through it alter this object's rows.
        /// </summary>
        public List<MultiActRowDataOld<TKeyInfo>> GetAllRows()
        {
            return Rows;
        }

        public List<MultiActRowDataOld<TKeyInfo>> GetRowsWithObjectId(string objId)
        {
            // Every row's Object and its ObjInfo must be set, because the id is read through them.
            return Rows.Where(p => p.Object.ObjInfo.Id == objId).ToList();
        }

        /// <summary>
        /// Replaces the rows with one new row per selected object, taking the main label's Display
        /// as text and the sub label's Display as value. Both key-value views must be non-null.
        /// </summary>
        public void ParseObjectKeyValues(IEnumerable<SelectObjectsInfoOld> selectedObjects, IEnumerable<ObjKeyValuesView> keyValues)
        {
            var newRow = new List<MultiActRowDataOld<TKeyInfo>>();
            foreach (var objInfo in selectedObjects)
            {
                // IsDirty is assigned last in the initializer because the other setters each mark
                // the row dirty; ending with false leaves freshly parsed rows clean.
                var row = new MultiActRowDataOld<TKeyInfo>()
                {
                    DisplayText = objInfo.MainLabelKeyValue.Display,
                    DisplayValue = objInfo.SubLabelKeyValue.Display,
                    Object = objInfo,
                    IsDirty = false
                };

                newRow.Add(row);
            }
            Rows = newRow;
        }

        /// <summary>
        /// Returns the selected-object entries of the dirty rows, in row order.
        /// </summary>
        public List<SelectObjectsInfoOld> GetDirtyObjects()
        {
            var dirty = Rows.Where(s => s.IsDirty).Select(p => p.Object);
            return dirty.ToList();

        }
    }
    /// <summary>
    /// Any assignment to the four wrapped properties marks the row dirty, even if the value is
    /// unchanged; only setting IsDirty to false clears the flag.
    /// </summary>
    public class MultiActRowDataOld<TKeyInfo> where TKeyInfo : IKeyInfo, new()
    {        
        private string mDisplayText;
        private string mDisplayValue;
        private SelectObjectsInfoOld mObject;
        private RichedObjectData<TKeyInfo, ObjKeyValueData> mObjectActivity;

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

        public SelectObjectsInfoOld Object
        {
            get { return mObject; }
            set
            {
                mObject = value;
                IsDirty = true;
            }
        }

        public RichedObjectData<TKeyInfo, ObjKeyValueData> ObjectActivity
        {
            get { return mObjectActivity; }
            set
            {
                mObjectActivity = value;
                IsDirty = true;
            }
        }
    }

    public class BaseMultiActObjectData<TObj>
    {
        public List<SelectObjectsInfo> SelectedObjects { get; set; }

        public List<MultiActRowData<TObj>> Rows { get; set; }

        /// <summary>
        /// Rows starts empty and is filled through the public Rows property; the selected-object
        /// list is stored as given.
        /// </summary>
        public BaseMultiActObjectData(List<SelectObjectsInfo> selectedObjects)
        {
            Rows = new List<MultiActRowData<TObj>>();
            SelectedObjects = selectedObjects;
        }

        /// <summary>
        /// Returns true here; derived classes may override it.
        /// </summary>
        public virtual bool IsAbleSetForAll { get { return true; } }

        public List<SelectObjectsInfo> GetSelectedObjects()
        {
            return SelectedObjects;
        }

        public int GetRowCount()
        {
            return Rows.Count();
        }

        public List<MultiActRowData<TObj>> GetAllRows()
        {
            return Rows;
        }

        public List<MultiActRowData<TObj>> GetRowsWithObjectId(string objId)
        {
            // Matches on the row's own ObjId, which is set independently of the Object property.
            return Rows.Where(p => p.ObjId == objId).ToList();
        }

        public List<MultiActRowData<TObj>> GetDirtyRows()
        {
            return Rows.Where(t => t.IsDirty).ToList();
        }
    }

    /// <summary>
    /// Setting ObjId, Extra or Extra2 does not touch IsDirty, while the other four setters mark the
    /// row dirty just as in the older row type.
    /// </summary>
    public class MultiActRowData<TObj>
    {
        private string mDisplayText;
        private string mDisplayValue;
        private SelectObjectsInfo mObject;
        private ObjData<TObj> mObjectActivity;

        public string ObjId { get; set; }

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

        public SelectObjectsInfo Object
        {
            get { return mObject; }
            set
            {
                mObject = value;
                IsDirty = true;
            }
        }

        public ObjData<TObj> ObjectActivity
        {
            get { return mObjectActivity; }
            set
            {
                mObjectActivity = value;
                IsDirty = true;
            }
        }

        public object Extra { get; set; }
        public object Extra2 { get; set; }
    }
}
