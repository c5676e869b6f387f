/*
 * Row type for location equipment, keyed by Id, with an origin, name, type and a UseBfnEquipment
 * flag. As a version-1 upgradable table it supplies no scripts and always reports its class name
 * as the old name.
 */
using System.Collections.Generic;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Core.Main.Session.Model
{
    public class LocationsEquipmentTable: IUpgradableTable
    {
        [PrimaryKey] public string Id { get; set; }
        public string Origin { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public bool UseBfnEquipment { get; set; }
        public LocationsEquipmentTable () {}

        public int GetTableVersion ()
        {
            return 1;
        }

        public List<string> GetPreUpgradeScript (int oldVer, int newVer)
        {
            return new List<string> ();
        }

        public List<string> GetPostUpgradeScript (int oldVer, int newVer)
        {
            return new List<string> ();
        }

        public string GetOldTableName (int oldVer = -1)
        {
            return GetType ().Name;
        }

        public List<string> GetOldTableNames ()
        {
            var list = new List<string> ();
            // The loop runs once, for version 1, so the list holds only "LocationsEquipmentTable".
            for (int ver = GetTableVersion (); ver > 0; ver--) 
            {
                var tbName = GetOldTableName (ver);
                if (list.Contains (tbName) == false) 
                {
                    list.Add (tbName);
                }
            }
            return list;
        }
    }
}
