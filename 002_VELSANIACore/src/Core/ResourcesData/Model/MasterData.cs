/*
 * Two shapes of a selected object. SelectObjectsInfoOld keeps the table object, its location info
 * and key-value views for its labels. SelectObjectsInfo holds only the id, origin and location id,
 * ready-made label strings and the selection flag.
 */
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Core.ResourcesData.Controller;

namespace VELSANIA.Core.ResourcesData.Model
{
    public class SelectObjectsInfoOld
    {
        public BaseObjectsTable ObjInfo { get; set; }
        public ObjKeyValuesView MainLabelKeyValue { get; set; }
        public ObjKeyValuesView SubLabelKeyValue { get; set; }
        public LocationCheckedInfo LocationInfo { get; set; }
        public bool IsSelected { get; set; }
        public ObjKeyValuesView SupportKeyValue { get; set; }
    }
    public class SelectObjectsInfo
    {
        public string ObjId { get; set; }
        public string ObjOrigin { get; set; }
        public string LocationId { get; set; }

        public string MainLabel { get; set; }
        public string SubLabel { get; set; }
        public bool IsSelected { get; set; }
        public string SupportLabel { get; set; }
    }
}
