/*
 * Describes the row shape of a database view that lists broiler key values for one display group,
 * joined with their location, parent location and key info. GetQuery returns the SQL whose column
 * aliases match the properties of this class.
 */
using VELSANIA.Core.Database; 
namespace VELSANIA.Plugins.Broiler.Core.Model
{
    public class BroilerDetailView : IDbView
    {
        public string LocationGuid { get; set; }
        public string LocationName { get; set; }
        public string LocationFarmName { get; set; }
        public string LocationFullName { get; set; }
        public string LocationFullParentName { get; set; }
        public string LocationParentName { get; set; }
        public string LocationType { get; set; }
        
        public string Guid { get; set; }
        public string KeyInfo { get; set; }
        public string KeyInfoCategory { get; set; }
        public string KeyInfoName { get; set; }
        public string KeyInfoDisplayCategory { get; set; }
        public string KeyInfoDisplayGroup { get; set; }
        public string KeyInfoDisplayName { get; set; }
        public string KeyInfoValueType { get; set; }
        public string Value { get; set; }
        public string Unit { get; set; }
        public string Icon { get; set; }
        public string Color { get; set; }
        public string Description { get; set; }
        public bool HasAlarm { get; set; }
        public bool ReadOnly { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public bool HasMinMax { get; set; }
        public int Precision { get; set; }
        public string UnitId { get; set; }
        public bool HasRegistrations { get; set; }

        public string GetQuery(params object[] args)
        {
            // args[0] must be a bool. With no arguments an empty query is returned, and a non-bool
            // first argument throws InvalidCastException.
            if (args.Length < 1)
            {
                return string.Empty;
            }

            // The query has one positional parameter, the key-info display group, which the caller
            // must bind, plus a {0} slot for an optional filter. A missing value reads as '---'
            // with an empty unit. The inner joins drop locations without a parent row or without
            // key values. A key value whose KeyInfo is null matches every key-info row, and the
            // category filter then limits these to BroilerProdCategory.
            string query = @"SELECT l.Guid AS LocationGuid, l.DisplayName AS LocationName, l.FarmName AS LocationFarmName, l.FullName AS LocationFullName,
                     lParent.DisplayName AS LocationParentName, lParent.FullName AS LocationFullParentName, l.Type AS LocationType,
                     kv.Guid AS Guid, ki.Id as KeyInfo, ki.Category AS KeyInfoCategory, ki.Name AS KeyInfoName, ki.DisplayCategory AS KeyInfoDisplayCategory,
                     ki.DisplayGroup AS KeyInfoDisplayGroup, ki.DisplayName AS KeyInfoDisplayName,
                     ki.KeyValueType AS KeyInfoValueType, IFNULL(kv.Value, '---') AS Value, CASE WHEN kv.Value IS NULL THEN '' ELSE kv.Unit END AS Unit,
                     kv.Icon, kv.Color, kv.Description, ki.ReadOnly, kv.Min, kv.Max, kv.HasMinMax, kv.Precision, kv.UnitId, kv.HasRegistrations
                     FROM LocationsCacheTable l
                     INNER JOIN LocationsCacheTable lParent ON l.Parent = lParent.Guid
                     INNER JOIN BroilerKeyValuesCacheTable kv ON l.Guid = kv.LocationGuid
                     LEFT JOIN KeyInfosCacheTable ki ON ki.Id = CASE WHEN kv.KeyInfo IS NULL THEN ki.Id ELSE kv.KeyInfo END
                     WHERE ki.Category='BroilerProdCategory' AND ki.DisplayGroup = ? {0}
                     ORDER BY l.Id asc";
            var IsScrollDown = (bool)args[0];
            // True adds no extra filter, while false adds "AND Advanced = 0", which leaves out
            // rows whose Advanced column is nonzero.
            return string.Format(query, IsScrollDown ? string.Empty : "AND Advanced = 0");
        }
    }
}
