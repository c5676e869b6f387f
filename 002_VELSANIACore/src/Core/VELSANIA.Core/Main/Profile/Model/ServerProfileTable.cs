using System;
using VELSANIA.Core.Database;
using System.Collections.Generic;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Core.Main.Profile.Model
{
	/// <summary>
	/// Stored server profile. Version 1 and empty scripts mean upgrades run nothing.
	/// </summary>
	public class ServerProfileTable : IDbTable, IUpgradableTable
	{
        /// <summary>
        /// Nullable, so an unsaved profile can carry no Id.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public Int32? Id { get; set; }

        /// <summary> The label name for server profile. Will be displayed as text for user to select. </summary>
        public string DisplayName { get; set; }

		/// <summary> Server Base-Path URL </summary>
        public String Uri { get; set; }
        public String Username { get; set; }
        public String Password { get; set; }

        /// <summary>
        /// True if user password and name can be saved.
        /// </summary>
        public bool SaveAuth { get; set; }

        public ServerProfileTable ()
		{
		}
        #region Migration
		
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
			return this.GetType().Name;
		}

		/// <summary>
		/// Counts down from the current version and drops duplicates. Since the name never depends
		/// on the version, the result is just the class name.
		/// </summary>
		public List<String> GetOldTableNames()
		{
			List<String> ret = new List<string>();

			for ( int i = this.GetTableVersion(); i > 0; i-- )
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
