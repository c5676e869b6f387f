/*
 * Defines the row shape for tracking preload state per string Id, holding a loaded flag, a culture
 * and a timestamp, plus the upgrade hooks for table version 1. PreloadTrackingTable is the
 * concrete table type built on it.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Core.Database;

namespace VELSANIA.Core.Main.Preload
{
    public class PreloadTrackingTable : BasePreloadTrackerTable
    {        
        public PreloadTrackingTable() : base()
        {
        }
    }

    public abstract class BasePreloadTrackerTable : IUpgradableTable
    {
        [PrimaryKey]
        public string Id { get; set; }

        public bool HasLoaded { get; set; }

        public string Culture { get; set; }

        public string Timestamp { get; set; }

        #region Migration
        public BasePreloadTrackerTable ( )
        {
        }


		public int GetTableVersion()
		{
			return 1;
		}

		public List<String> GetPreUpgradeScript(int oldVer, int newVer)
		{
			return new List<String>();
		}

		public List<String> GetPostUpgradeScript( int oldVer, int newVer )
		{
            return new List<String>();
		}

		public String GetOldTableName ( int oldVer = -1 )
		{
            // Uses the runtime type's name, so the concrete PreloadTrackingTable is named after
            // itself rather than after the base class, for any version.
            return GetType().Name;
		}

		public List<String> GetOldTableNames()
		{
			List<String> ret = new List<string>();

			// Walks versions from the current one down to 1; at version 1 this yields a single
			// name.
			for ( int i = GetTableVersion(); i > 0; i-- )
			{
				var tableName = GetOldTableName( i );
				if ( !ret.Contains( tableName ) )
					ret.Add( tableName );
			}

			return ret;
		}
		#endregion
	}
}
