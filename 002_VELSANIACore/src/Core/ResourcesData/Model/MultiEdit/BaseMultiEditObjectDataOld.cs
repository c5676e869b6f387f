/*
 * Turns the key values of several selected objects into flat rows for editing one main key info,
 * plus its child key infos when a parent id is given. ParseObjectKeyValues builds Rows, the lookup
 * methods filter them by parent, key info or object, and GetDirtyRows picks the key values to send
 * back. MultiEditRowDataOld marks itself dirty on any property assignment, so rows must be reset
 * to clean after they are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELSANIA.Core.ResourcesData.Model.MultiEdit
{
    public class BaseMultiEditObjectDataOld
    {
        protected IKeyInfo KeyInfo { get; set; }
        public IEnumerable<IKeyInfo> SelectedKeyInfos { get; set; } = null;
        public IEnumerable<SelectObjectsInfoOld> SelectedObjects { get; set; } = null;
        public List<MultiEditRowDataOld> Rows { get; set; }

        public BaseMultiEditObjectDataOld(IKeyInfo keyInfo, IEnumerable<IKeyInfo> selectedKeyInfos, IEnumerable<SelectObjectsInfoOld> selectedObjects)
        {
            Rows = new List<MultiEditRowDataOld>();
            KeyInfo = keyInfo;
            SelectedKeyInfos = selectedKeyInfos;
            SelectedObjects = selectedObjects;
        }

        public IKeyInfo GetKeyInfo()
        {
            return KeyInfo;
        }

        /// <summary>
        /// Derived types can override this to return false.
        /// </summary>
        public virtual bool IsAbleSetForAll => true;

        public IEnumerable<IKeyInfo> GetSelectedKeyInfos()
        {
            return SelectedKeyInfos;
        }

        public IEnumerable<SelectObjectsInfoOld> GetSelectedObjects()
        {
            return SelectedObjects;
        }

        public int GetRowCount()
        {
            return Rows.Count();
        }

        /// <summary>
        /// With the default empty parentId this returns the top-level rows, because
        /// ParseObjectKeyValues gives rows of the main key info an empty Parent.
        /// </summary>
        public List<MultiEditRowDataOld> GetRows(string parentId = "")
        {
            var configs = Rows.Where(p => p.Parent == parentId);
            return configs.ToList();
        }

        public List<MultiEditRowDataOld> GetAllRows()
        {
            return Rows;
        }

        public List<MultiEditRowDataOld> GetRowsWithKeyInfoId(string keyInfoId)
        {
            return Rows.Where(p => p.KeyValue.KeyInfoId == keyInfoId).ToList();
        }

        public List<MultiEditRowDataOld> GetRowsWithObjectId(string objId)
        {
            // Rows built by ParseObjectKeyValues always carry Object. A row added another way
            // without Object would throw here.
            return Rows.Where(p => p.Object.ObjInfo.Id == objId).ToList();
        }

        public List<MultiEditRowDataOld> GetRowsWithKeyInfoIdAndObjectId(string keyInfoId, string objId)
        {
            return Rows.Where(p => p.KeyValue.KeyInfoId == keyInfoId && p.Object.ObjInfo.Id == objId).ToList();
        }

        /// <summary>
        /// ElementAt throws for an index outside 0 to count minus one.
        /// </summary>
        public IKeyInfo GetRowKeyInfo(int index)
        {
            return Rows.ElementAt(index).KeyInfo;
        }
        

        public MultiEditRowDataOld IndexOf(int index)
        {
            return Rows.ElementAt(index);
        }

        /// <summary>
        /// With an empty parentId, each object contributes only its key values for KeyInfo.Id.
        /// Otherwise it also contributes those whose key info is a SelectedKeyInfos child of
        /// parentId. Rows is replaced, not appended to.
        /// </summary>
        public void ParseObjectKeyValues(IEnumerable<SelectObjectsInfoOld> selectedObjects, IEnumerable<ObjKeyValuesView> keyValues, string parentId = "")
        {
            var rowDataList = new List<MultiEditRowDataOld>();
            foreach (var obj in selectedObjects)
            {
                IEnumerable<ObjKeyValuesView> kvList;
                if (parentId != string.Empty)
                {
                    kvList = keyValues.Where(i => i.ObjId == obj.ObjInfo.Id && 
                                                      (i.KeyInfoId == KeyInfo.Id || SelectedKeyInfos.Where(p => p.Parent == parentId).Select(m => m.Id).Contains(i.KeyInfoId))).ToList();
                }
                else
                {
                    kvList = keyValues.Where(i => i.ObjId == obj.ObjInfo.Id && i.KeyInfoId == KeyInfo.Id).ToList();
                }
                if (kvList != null)
                {
                    foreach (var kv in kvList)
                    {
                        // The initializer runs in written order and every setter sets IsDirty, so
                        // IsDirty = false must stay last. For example, with parentId "P" and
                        // KeyInfo.Id "P", the row for key value "P" gets the main label, the main
                        // type and Parent "", while a child "C" gets C's DisplayName and type and
                        // Parent "P". With an empty parentId, the type and KeyInfo come from
                        // SelectedKeyInfos, so KeyInfo must be in that list or a lookup returns
                        // null.
                        var rowDataTemplate = new MultiEditRowDataOld
                        {
                            DisplayText = parentId == string.Empty ?
                            obj.MainLabelKeyValue.Display : 
                            (kv.KeyInfoId == parentId ?
                            obj.MainLabelKeyValue.Display : SelectedKeyInfos.FirstOrDefault(p => p.Id == kv.KeyInfoId).DisplayName),
                            DisplayValue = VELSANIA.Core.ResourcesData.Controller.KeyValueDataHelper.GetDisplayValue(parentId == string.Empty ? 
                            KeyInfo.ValueType : (kv.KeyInfoId == parentId ? 
                            KeyInfo.ValueType : SelectedKeyInfos.FirstOrDefault(p => p.Id == kv.KeyInfoId).ValueType), 
                            kv.Value, kv.Display, kv.Precision, kv.UnitSymbol, kv.UnitAlignment),
                            Parent = kv.KeyInfoId == parentId ? string.Empty : parentId,
                            ValueType = kv.KeyInfoId == parentId ?
                            VELSANIA.Core.ResourcesData.Controller.KeyValueDataHelper.GetKeyValueDataType(KeyInfo.ValueType) :
                            VELSANIA.Core.ResourcesData.Controller.KeyValueDataHelper.GetKeyValueDataType(SelectedKeyInfos.FirstOrDefault(p => p.Id == kv.KeyInfoId).ValueType),
                            KeyValue = kv,
                            Object = obj,
                            KeyInfo = SelectedKeyInfos.Where(p => p.Id == kv.KeyInfoId).FirstOrDefault(),
                            IsDirty = false
                        };
                        rowDataList.Add(rowDataTemplate);
                    }
                }
            }
            Rows = rowDataList;
        }

        public List<KeyInfosView> ParseSelectedKeyInfoView()
        {
            var list = new List<KeyInfosView>();
            foreach (var keyInfo in SelectedKeyInfos)
            {
                var keyInfoView = new KeyInfosView(keyInfo);
                list.Add(keyInfoView);
            }
            return list;
        }

        /// <summary>
        /// Returns the key values of dirty rows that are not Node rows. For any object with a dirty
        /// row, it also returns the child rows whose Parent equals their key info's Parent, so
        /// sibling children of an edited child are sent along too.
        /// </summary>
        public List<ObjKeyValuesView> GetDirtyRows()
        {
            var dirtyObjects = Rows.Where(s => s.IsDirty).Select(p => p.Object.ObjInfo.Id);
            var list = Rows.Where(t => (t.IsDirty && t.ValueType != VELSANIA.Core.ResourcesData.Controller.ValueDataType.Node) ||
                                        (!string.IsNullOrEmpty(t.Parent) && t.Parent == t.KeyInfo.Parent && dirtyObjects.Contains(t.Object.ObjInfo.Id))
                        ).Select(p => p.KeyValue);
            return list.ToList();
        }
    }

    /// <summary>
    /// Every setter sets IsDirty, including the first assignment, so whoever builds a row must
    /// clear IsDirty afterwards.
    /// </summary>
    public class MultiEditRowDataOld
    {
        public bool IsDirty { get; set; }
        private string mDisplayText;
        public string DisplayText {
            get => mDisplayText;
            set { mDisplayText = value; IsDirty = true; }
        }
        private string mDisplayValue;
        public string DisplayValue {
            get => mDisplayValue;
            set { mDisplayValue = value; IsDirty = true; }
        }
        private string mParent;
        public string Parent {
            get => mParent;
            set { mParent = value; IsDirty = true; }
        }
        private VELSANIA.Core.ResourcesData.Controller.ValueDataType mValueType;
        public VELSANIA.Core.ResourcesData.Controller.ValueDataType ValueType {
            get => mValueType;
            set { mValueType = value; IsDirty = true; }
        }
        private SelectObjectsInfoOld mObject;
        public SelectObjectsInfoOld Object {
            get => mObject;
            set { mObject = value; IsDirty = true; }
        }
        private ObjKeyValuesView mKeyValue;
        public ObjKeyValuesView KeyValue {
            get => mKeyValue;
            set { mKeyValue = value; IsDirty = true; }
        }

        private IKeyInfo mKeyInfo;
        public IKeyInfo KeyInfo {
            get => mKeyInfo;
            set { mKeyInfo = value; IsDirty = true; }
        }
    }
}
