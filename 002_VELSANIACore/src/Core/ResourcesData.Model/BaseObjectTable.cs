/*
 * Defines the stored row shapes for objects, their key values and selected key infos, plus view
 * classes that build SQL SELECT text over those tables. Each query builder starts from a base
 * SELECT with a {0} table-name placeholder and formats it. Narrower queries are built by appending
 * JOIN, WHERE, AND and ORDER BY fragments to that text, so the order of appends decides whether
 * the SQL is valid. Caller-supplied single ids are quoted through EscapeSqlValue. Lists of ids go
 * through DbQueryHelper.BuildArguments, and location filters come from
 * DbQueryHelper.GetLocationTypeCondition.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Core.ResourcesData.Model
{
	/// <summary>
	/// Base row for an object table: the stored columns are Id, Origin, LocationId and
	/// LastUpdatedTime, and each subclass supplies its own upgrade hooks.
	/// </summary>
	[DataContract]
	public abstract class BaseObjectsTable : IRichedObject, IUpgradableTable
	{
		/// <summary>
		/// Upgrade hooks are left abstract so each concrete table declares its own version,
		/// pre/post migration scripts for an oldVer to newVer step, and the names it had in earlier
		/// versions.
		/// </summary>
		public abstract int GetTableVersion ();

		public abstract List<string> GetPreUpgradeScript (int oldVer, int newVer);

		public abstract List<string> GetPostUpgradeScript (int oldVer, int newVer);

		public abstract string GetOldTableName (int oldVer);

		public abstract List<string> GetOldTableNames ();


		#region IObject implementation

		/// <summary>
		/// The primary key; GetQueryByLocation joins key values and locations against it.
		/// </summary>
		[PrimaryKey]
		[DataMember]
		public string Id { get; set; }

		[DataMember]
		public string Origin { get; set; }

		[DataMember]
		public string LocationId { get; set; }

		[DataMember]
		public string LastUpdatedTime { get; set; }

		/// <summary>
		/// [Ignore] keeps Status out of the table mapping, so it travels only in DataContract
		/// serialization and is not read back from the database.
		/// </summary>
		[Ignore]
		[DataMember]
		public ObjStatus Status { get; set; }

		/// <summary>
		/// Like Status, Valid is runtime and serialized state only, with no table column behind it.
		/// </summary>
		[Ignore]
		[DataMember]
		public bool Valid { get; set; }

		#endregion

		#region IObject

		/// <summary>
		/// Generate query based on specified location id
		/// </summary>
		/// <returns>Query</returns>
		/// <param name="locationId">Location identifier.</param>
		public string GetQueryByLocation (string tableName, string type, string locationId)
		{
			// {0} is left for the table name, and objTbl/locTbl are the aliases the appended
			// location condition is expected to use. The LEFT JOIN keeps objects whose LocationId
			// has no match in LocationsCacheTable.
			string query = "SELECT objTbl.Id, objTbl.Origin, objTbl.LocationId, objTbl.LastUpdatedTime\n" +
			               "                             FROM {0} objTbl\n" +
			               "                             LEFT JOIN LocationsCacheTable locTbl ON objTbl.LocationId = locTbl.Guid";
			// The condition is appended before formatting, so it becomes part of the format string
			// that string.Format processes next.
			query += DbQueryHelper.GetLocationTypeCondition (type, locationId);

			// Substitutes the table name, e.g. tableName "DevicesTable" yields "FROM DevicesTable
			// objTbl".
			return string.Format (query, tableName);
		}

		#endregion
	}

	/// <summary>
	/// Base row for a key-value table: each row holds one value of one key info (KeyInfoId) for one
	/// object (ObjId).
	/// </summary>
	[DataContract]
	public abstract class BaseObjKeyValuesTable : IObjKeyValue, IUpgradableTable
	{
		public abstract int GetTableVersion ();

		public abstract List<string> GetPreUpgradeScript (int oldVer, int newVer);

		public abstract List<string> GetPostUpgradeScript (int oldVer, int newVer);

		public abstract string GetOldTableName (int oldVer);

		public abstract List<string> GetOldTableNames ();
		#region IObjKeyValue implementation

		/// <summary>
		/// Primary key, also indexed; GetQueryForKvWithId looks rows up by this value.
		/// </summary>
		[PrimaryKey]
		[Indexed]
		[DataMember]
		public string Id { get; set; }

		/// <summary>
		/// Indexed because most query builders in ObjKeyValuesView filter or join on kv.ObjId.
		/// </summary>
		[Indexed]
		[DataMember]
		public string ObjId { get; set; }

		[DataMember]
		public string KeyInfoId { get; set; }

		[DataMember]
		public string Display { get; set; }

		[DataMember]
		public string Value { get; set; }

		[DataMember]
		public int Precision { get; set; }

		[DataMember]
		public string TypeDescriptor { get; set; }

		[DataMember]
		public string UnitId { get; set; }

		/// <summary>
		/// Not stored; ObjKeyValuesView.GetQueryForAll fills UnitSymbol from UnitsTable.Symbol
		/// through the UnitId join instead.
		/// </summary>
		[Ignore]
		[DataMember]
		public string UnitSymbol { get; set; }

		/// <summary>
		/// Not stored, and no query in this file selects a value for it.
		/// </summary>
		[Ignore]
		[DataMember]
		public string UnitAlignment { get; set; }

		[DataMember]
		public string TimeStamp { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public string Icon { get; set; }

		[DataMember]
		public string Color { get; set; }

		[DataMember]
		public string Min { get; set; }

		[DataMember]
		public string Max { get; set; }

		[DataMember]
		public string NodeType { get; set; }

		[DataMember]
		public string NodeParent { get; set; }

		[DataMember]
		public int ReadOnlyFlag { get; set; }

		[Ignore]
		[DataMember]
		public KeyValueStatus Status { get; set; }

		#endregion


	}

	/// <summary>
	/// Row listing which key infos are chosen. SortOrder sets their order in
	/// BaseSelectedKeyInfosView, and a row's existence marks IsSelected in KeyInfosSelectionView.
	/// </summary>
	public abstract class BaseSelectedKeyInfosTable
	{
		/// <summary>
		/// Holds a key-info Id; the views join it against the key-info table's Id.
		/// </summary>
		[PrimaryKey]
		public string Id { get; set; }

		public int SortOrder { get; set; }

		public bool IsSearchableColumn { get; set; }
	}

	/// <summary>
	/// Read model for the selected key infos, carrying full key-info details in the selection's
	/// sort order.
	/// </summary>
	[DataContract]
	public class BaseSelectedKeyInfosView: IDbView, IKeyInfo
	{
		#region IKeyInfo implementation

		[DataMember]
		public string Id { get; set; }

		[DataMember]
		public string Category { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string Group { get; set; }

		[DataMember]
		public string DisplayCategory { get; set; }

		[DataMember]
		public string DisplayGroup { get; set; }

		[DataMember]
		public string DisplayName { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public string KeyIcon { get; set; }

		[DataMember]
		public string GroupIcon { get; set; }

		[DataMember]
		public string CategoryIcon { get; set; }

		[DataMember]
		public string ValueType { get; set; }

		[DataMember]
		public string KeyValueType { get; set; }

		[DataMember]
		public bool ReadOnly { get; set; }

		[DataMember]
		public string DefaultValue { get; set; }

		[DataMember]
		public decimal StepPoint { get; set; }

		[DataMember]
		public bool Required { get; set; }

		[DataMember]
		public bool Advanced { get; set; }

		[DataMember]
		public int KeyOrder { get; set; }

		[DataMember]
		public string LineType { get; set; }

		[DataMember]
		public string LineStyle { get; set; }

		[DataMember]
		public string LineColor { get; set; }

		[DataMember]
		public string Parent { get; set; }

		[DataMember]
		public bool MultiLine { get; set; }

		#endregion


		public BaseSelectedKeyInfosView ()
		{
		}

		/// <summary>
		/// Copies every IKeyInfo property one by one, so a property added to IKeyInfo later must be
		/// added here too.
		/// </summary>
		public BaseSelectedKeyInfosView (IKeyInfo ki)
		{
			Id = ki.Id;
			Category = ki.Category;
			Name = ki.Name;
			Group = ki.Group;
			DisplayCategory = ki.DisplayCategory;
			DisplayGroup = ki.DisplayGroup;
			DisplayName = ki.DisplayName;
			Description = ki.Description;
			KeyIcon = ki.KeyIcon;
			GroupIcon = ki.GroupIcon;
			CategoryIcon = ki.CategoryIcon;
			ValueType = ki.ValueType;
			KeyValueType = ki.KeyValueType;
			ReadOnly = ki.ReadOnly;
			DefaultValue = ki.DefaultValue;
			StepPoint = ki.StepPoint;
			Required = ki.Required;
			Advanced = ki.Advanced;
			KeyOrder = ki.KeyOrder;
			LineType = ki.LineType;
			LineStyle = ki.LineStyle;
			LineColor = ki.LineColor;
			Parent = ki.Parent;
			MultiLine = ki.MultiLine;
		}

		/// <summary>
		/// Expects args[0] to be the key-info table and args[1] the selected-key-infos table; fewer
		/// than two args throws IndexOutOfRangeException.
		/// </summary>
		public string GetQuery (params object[] args)
		{
			// 'Group' is quoted because GROUP is an SQL keyword. The INNER JOIN drops key infos
			// with no selection row, and rows come back in the selection's SortOrder.
			string query = "SELECT kic.Id, kic.Category, kic.Name, kic.'Group', kic.DisplayCategory, kic.DisplayGroup,\n" +
			               "                             kic.DisplayName, kic.Description, kic.KeyIcon, kic.GroupIcon, kic.CategoryIcon,\n" +
			               "                             kic.ValueType, kic.KeyValueType, kic.ReadOnly, kic.DefaultValue, kic.StepPoint, kic.Required,\n" +
			               "                             kic.Advanced, kic.KeyOrder, kic.LineType, kic.LineStyle, kic.LineColor, kic.Parent, kic.MultiLine\n" +
			               "                             FROM {0} kic\n" +
			               "                             INNER JOIN {1} ki ON ki.Id = kic.Id\n" +
			               "                             ORDER BY ki.SortOrder";

			return string.Format (query, args [0], args [1]);
		}
	}

	/// <summary>
	/// Lists every top-level key info with a flag showing whether it is currently selected, for
	/// building a selection list.
	/// </summary>
	public class KeyInfosSelectionView: IDbView
	{
		public string Id { get; set; }

		public string Category { get; set; }

		public string Name { get; set; }

		public string Group { get; set; }

		public string DisplayCategory { get; set; }

		public string DisplayGroup { get; set; }

		public string DisplayName { get; set; }

		public bool Advanced { get; set; }

		public bool IsSelected { get; set; }

		public int SortOrder { get; set; }

		/// <summary>
		/// args[0] is the key-info table and args[1] the selected-key-infos table; the ski rows are
		/// joined, not required.
		/// </summary>
		public string GetQuery (params object[] args)
		{
			// With the LEFT JOIN, an unselected key info gets ski.Id NULL, giving IsSelected 0 and
			// SortOrder 99999. One selected with SortOrder 3 gives IsSelected 1 and SortOrder 3.
			// Only rows whose KeyValueType is 'actual' or 'none' in any letter case, with Parent
			// equal to '', are returned, and they are ordered by name fields rather than
			// SortOrder.
			string query = "SELECT ki.Id, ki.Category, ki.Name, ki.'Group', ki.DisplayCategory, ki.DisplayGroup, ki.DisplayName, ki.Advanced,\n" +
			               "                             CASE WHEN ski.Id IS NULL THEN 0 ELSE 1 END as IsSelected,\n" +
			               "                             CASE WHEN ski.Id IS NULL THEN 99999 ELSE ski.SortOrder END as SortOrder\n" +
			               "                             FROM {0} ki\n" +
			               "                             LEFT JOIN {1} ski ON ski.Id = ki.Id\n" +
			               "                             WHERE (LOWER(ki.KeyValueType) = 'actual' OR LOWER(ki.KeyValueType) = 'none') AND ki.Parent == ''\n" +
			               "                             ORDER BY ki.Category, ki.'Group', ki.Name";

			return string.Format (query, args [0], args [1]);
		}


	}

	/// <summary>
	/// Read model for key values joined with unit data, plus the SQL builders that load it from a
	/// given key-value table.
	/// </summary>
	[DataContract]
	public class ObjKeyValuesView : IObjKeyValue
	{
		#region IObjKeyValue implementation

		[DataMember]
		public string Id { get; set; }

		[DataMember]
		public string ObjId { get; set; }

		[DataMember]
		public string KeyInfoId { get; set; }

		[DataMember]
		public string Display { get; set; }

		[DataMember]
		public string Value { get; set; }

		[DataMember]
		public int Precision { get; set; }

		[DataMember]
		public string TypeDescriptor { get; set; }

		[DataMember]
		public string UnitId { get; set; }

		[DataMember]
		public string UnitSymbol { get; set; }

		[DataMember]
		public string UnitAlignment { get; set; }

		[DataMember]
		public string TimeStamp { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public string Icon { get; set; }

		[DataMember]
		public string Color { get; set; }

		[DataMember]
		public string Min { get; set; }

		[DataMember]
		public string Max { get; set; }

		[DataMember]
		public string NodeType { get; set; }

		[DataMember]
		public string NodeParent { get; set; }

		[DataMember]
		public int ReadOnlyFlag { get; set; }

		[Ignore]
		[DataMember]
		public KeyValueStatus Status { get; set; }

		#endregion

		/// <summary>
		/// Fresh instances start as KeyValueStatus.Normal; the copy constructor instead takes the
		/// source's Status.
		/// </summary>
		public ObjKeyValuesView ()
		{
			Status = KeyValueStatus.Normal;
		}

		public ObjKeyValuesView (IObjKeyValue objKv)
		{
			Id = objKv.Id;
			ObjId = objKv.ObjId;
			KeyInfoId = objKv.KeyInfoId;
			Display = objKv.Display;
			Value = objKv.Value;
			Precision = objKv.Precision;
			TypeDescriptor = objKv.TypeDescriptor;
			UnitId = objKv.UnitId;
			UnitSymbol = objKv.UnitSymbol;
			UnitAlignment = objKv.UnitAlignment;
			TimeStamp = objKv.TimeStamp;
			Description = objKv.Description;
			Icon = objKv.Icon;
			Color = objKv.Color;
			Min = objKv.Min;
			Max = objKv.Max;
			NodeType = objKv.NodeType;
			NodeParent = objKv.NodeParent;
			ReadOnlyFlag = objKv.ReadOnlyFlag;
			Status = objKv.Status;
		}

		/// <summary>
		/// Doubles single quotes so a value can sit inside '...' in SQL, e.g. a'b becomes a''b. A
		/// null stays null, and string.Format then writes it as an empty string.
		/// </summary>
		private static string EscapeSqlValue (string value)
		{
			return value == null ? null : value.Replace ("'", "''");
		}

		/// <summary>
		/// The base query for every builder below. The LEFT JOIN keeps values with no unit, which
		/// then have a NULL UnitSymbol. It returns already formatted text, so placeholders appended
		/// by callers start again at {0}.
		/// </summary>
		public string GetQueryForAll (string kvTableName)
		{
			string query = "SELECT kv.Id, kv.ObjId, kv.KeyInfoId, kv.Display, kv.Value, kv.Precision, kv.TypeDescriptor, kv.UnitId,\n" +
			               "                             ut.Symbol AS UnitSymbol, kv.TimeStamp, kv.Description, kv.Icon, kv.Color, kv.Min, kv.Max, kv.NodeType,\n" +
			               "                             kv.NodeParent, kv.ReadOnlyFlag\n" +
			               "                             FROM {0} kv\n" +
			               "                             LEFT JOIN UnitsTable ut ON ut.Id = kv.UnitId";

			return string.Format (query, kvTableName);
		}

		/// <summary>
		/// Matches one key value by its own Id, e.g. id "k1" yields "WHERE kv.Id = 'k1'".
		/// </summary>
		public string GetQueryForKvWithId (string kvTableName, string id)
		{
			string queryForAll = GetQueryForAll (kvTableName);
			string queryWithId = queryForAll + " WHERE kv.Id = '{0}'";
			return string.Format (queryWithId, EscapeSqlValue (id));
		}

	
		/// <summary>
		/// The INNER JOIN keeps only values whose key info has a row in the selected table. It is
		/// appended after the units join and before ORDER BY, which SQL requires.
		/// </summary>
		public string GetQueryForSelectedKv (string kvTableName, string selectedKiTableName)
		{
			var queryForAll = GetQueryForAll (kvTableName);
			queryForAll += " INNER JOIN {0} ski ON ski.Id = kv.KeyInfoId\n" +
			               "                        ORDER BY kv.Id";

			return string.Format (queryForAll, selectedKiTableName);
		}

		/// <summary>
		/// The pieces must be appended in this order, JOIN then WHERE then ORDER BY, or the SQL is
		/// invalid. {0} is the selected table and {1} the escaped object id.
		/// </summary>
		public string GetQueryForAnObjSelectedKv (string kvTableName, string selectedKiTableName, string objID)
		{
			string queryForAll = GetQueryForAll (kvTableName);
			queryForAll += " INNER JOIN {0} ski ON ski.Id = kv.KeyInfoId";
			queryForAll += " WHERE kv.ObjId = '{1}'";
			queryForAll += " ORDER BY kv.Id";
			return string.Format (queryForAll, selectedKiTableName, EscapeSqlValue (objID));
		}

		/// <summary>
		/// Restricts both object ids and key-info ids to lists. How each list is rendered,
		/// including any quoting, is left to DbQueryHelper.BuildArguments.
		/// </summary>
		public string GetQueryForObjsSelectedKvs (string kvTableName, object[] objIDs, params object[] keyInfoIds)
		{
			var queryForAll = GetQueryForAll (kvTableName);
			queryForAll += " WHERE kv.ObjId IN ({0})";
			queryForAll += " AND kv.KeyInfoId IN ({1})";

			string strObjIDs = DbQueryHelper.BuildArguments (objIDs);
			string strKis = DbQueryHelper.BuildArguments (keyInfoIds);

			return string.Format (queryForAll, strObjIDs, strKis);
		}

		/// <summary>
		/// All key values of one object. GetQueryForAnObjWithParentId extends this WHERE with AND.
		/// </summary>
		public string GetQueryForAnObj (string kvTableName, string objID)
		{
			string queryForAll = GetQueryForAll (kvTableName);
			queryForAll += " WHERE kv.ObjId = '{0}'";
			return string.Format (queryForAll, EscapeSqlValue (objID));
		}

		/// <summary>
		/// Values of the listed key infos across all objects; the IN list comes from
		/// BuildArguments.
		/// </summary>
		public string GetQueryForKvs (string kvTableName, params object[] args)
		{

			string queryWithParameters = GetQueryForAll (kvTableName);
			queryWithParameters += " WHERE kv.KeyInfoId IN ({0})";
			string strArg = DbQueryHelper.BuildArguments (args);
			return string.Format (queryWithParameters, strArg);
		}

		/// <summary>
		/// One object's values limited to the listed key infos; the object id is escaped, while the
		/// list comes from BuildArguments.
		/// </summary>
		public string GetQueryForAnObjKvs (string kvTableName, string objID, params object[] args)
		{
			string queryWithObjectID = GetQueryForAll (kvTableName);
			queryWithObjectID += " WHERE kv.ObjId = '{0}'";
			queryWithObjectID += " AND kv.KeyInfoId IN ({1})";

			string strArg = DbQueryHelper.BuildArguments (args);
			return string.Format (queryWithObjectID, EscapeSqlValue (objID), strArg);
		}

		/// <summary>
		/// One key info's values across all objects.
		/// </summary>
		public string GetQueryForSingleKv (string kvTableName, string keyInfoId)
		{
			string queryForAll = GetQueryForAll (kvTableName);
			queryForAll += " WHERE kv.KeyInfoId = '{0}'";
			return string.Format (queryForAll, EscapeSqlValue (keyInfoId));
		}

		public string GetQueryForAnObjWithParentId (string kvTableName, string objID, string parent)
		{
			// A null parent is turned into '' so the filter becomes kv.NodeParent = '', which
			// matches rows whose NodeParent is the empty string.
			if (parent == null)
			{
				parent = string.Empty;
			}
			// Reuses the object query, which already contains WHERE, so the parent filter must be
			// joined with AND.
			string queryWithObjectID = GetQueryForAnObj (kvTableName, objID);
			queryWithObjectID += " AND kv.NodeParent = '{0}'";
			return string.Format (queryWithObjectID, EscapeSqlValue (parent));
		}

		/// <summary>
		/// Returns the text without a further string.Format; the appended location joins are
		/// formatted inside ConstructByLocationQuery.
		/// </summary>
		public string GetQueryByLocation (string kvTableName, string objTableName, string type, string locationId)
		{
			string query = GetQueryForAll (kvTableName);
			query += ConstructByLocationQuery (objTableName, type, locationId);

			return query;
		}

		/// <summary>
		/// Continues the location condition with AND, so it depends on GetQueryByLocation having
		/// ended in a condition.
		/// </summary>
		public string GetQueryForKvWithId (string kvTableName, string id, string objTableName, string type, string locationId)
		{
			var query = GetQueryByLocation (kvTableName, objTableName, type, locationId);
			query += " AND kv.Id = '{0}'";
			return string.Format (query, EscapeSqlValue (id));
		}

		/// <summary>
		/// Unlike GetQueryForAnObjSelectedKv, each fragment is formatted as it is appended and no
		/// final string.Format runs. The selected-table join has to come before the location joins
		/// and condition.
		/// </summary>
		public string GetQueryForSelectedKvByLocation (string kvTableName, string selectedKiTableName, string objTableName,
		                                               string type, string locationId)
		{
			var query = GetQueryForAll (kvTableName);
			query += string.Format (" INNER JOIN {0} ski ON ski.Id = kv.KeyInfoId", selectedKiTableName);
			query += ConstructByLocationQuery (objTableName, type, locationId);

			query += "ORDER BY kv.Id";
			return query;
		}

		/// <summary>
		/// Location-filtered values for the listed key infos, joined to the location condition with
		/// AND.
		/// </summary>
		public string GetQueryForKvsByLocation (string kvTableName, string objTableName, string type, string locationId, params
		object[] args)
		{
			string queryWithParameters = GetQueryByLocation (kvTableName, objTableName, type, locationId);
			queryWithParameters += " AND kv.KeyInfoId IN ({0})";

			string strArg = DbQueryHelper.BuildArguments (args);
			return string.Format (queryWithParameters, strArg);
		}

		/// <summary>
		/// Location-filtered values of a single key info, with the id escaped.
		/// </summary>
		public string GetQueryForSingleKvByLocation (string kvTableName, string keyInfoId, string objTableName, string type, string
		locationId)
		{
			var query = GetQueryByLocation (kvTableName, objTableName, type, locationId);
			query += " AND kv.KeyInfoId = '{0}'";
			return string.Format (query, EscapeSqlValue (keyInfoId));
		}

		/// <summary>
		/// Links each value to its object through ObjId, and that object to LocationsCacheTable
		/// through LocationId = Guid. Both are LEFT JOINs, so any narrowing of rows comes from the
		/// condition that GetLocationTypeCondition appends.
		/// </summary>
		private string ConstructByLocationQuery (string objTableName, string type, string locationId)
		{
			string query = " LEFT JOIN {0} objTbl ON kv.ObjId = objTbl.Id\n" +
			               "                              LEFT JOIN LocationsCacheTable locTbl ON objTbl.LocationId = locTbl.Guid";

			query += DbQueryHelper.GetLocationTypeCondition (type, locationId);

			return string.Format (query, objTableName);
		}

		/// <summary>
		/// Filters on the key-value table's ChangeId column, which is not among this view's
		/// properties.
		/// </summary>
		public string GetQueryForChangeId(string kvTableName, string changeId)
		{
			string queryForAll = GetQueryForAll(kvTableName);
			queryForAll += " WHERE kv.ChangeId = '{0}'";
			return string.Format(queryForAll, EscapeSqlValue(changeId));
		}

		//  Fake clone method. We want to populate another ObjKeyValuesView instance with the same references as this one.
		public ObjKeyValuesView Clone ()
		{
			// Shallow copy: strings and value types are shared or copied, and the default
			// constructor's Normal status is overwritten by this instance's Status.
			var tempKv = new ObjKeyValuesView ();
			tempKv.Id = Id;
			tempKv.ObjId = ObjId;
			tempKv.KeyInfoId = KeyInfoId;
			tempKv.Display = Display;
			tempKv.Value = Value;
			tempKv.Precision = Precision;
			tempKv.TypeDescriptor = TypeDescriptor;
			tempKv.UnitId = UnitId;
			tempKv.UnitSymbol = UnitSymbol;
			tempKv.UnitAlignment = UnitAlignment;
			tempKv.TimeStamp = TimeStamp;
			tempKv.Description = Description;
			tempKv.Icon = Icon;
			tempKv.Color = Color;
			tempKv.Min = Min;
			tempKv.Max = Max;
			tempKv.NodeType = NodeType;
			tempKv.NodeParent = NodeParent;
			tempKv.ReadOnlyFlag = ReadOnlyFlag;
			tempKv.Status = Status;
			return tempKv;
		}
	}

	/// <summary>
	/// Groups the values of one enumeration under its Id. Combinable is carried with them for
	/// callers to interpret.
	/// </summary>
	public class EnumsObject
	{
		public string Id {get;set;}
		public bool Combinable {get;set;}
		public List<VELSANIA.Core.Main.Session.Model.EnumValuesTable> Values {get;set;}

		/// <summary>
		/// Values starts as an empty list, so callers can add to it without a null check.
		/// </summary>
		public EnumsObject ()
		{
			Values = new List<Main.Session.Model.EnumValuesTable> ();
		}
	}

	/// <summary>
	/// Same key-value shape as ObjKeyValuesView but without query builders, used as a plain
	/// transferable copy of a key value.
	/// </summary>
	[DataContract]
	public class ObjKeyValueData : IObjKeyValue
	{
		#region IObjKeyValue implementation

		[DataMember]
		public string Id { get; set; }

		[DataMember]
		public string ObjId { get; set; }

		[DataMember]
		public string KeyInfoId { get; set; }

		[DataMember]
		public string Display { get; set; }

		[DataMember]
		public string Value { get; set; }

		[DataMember]
		public int Precision { get; set; }

		[DataMember]
		public string TypeDescriptor { get; set; }

		[DataMember]
		public string UnitId { get; set; }

		[DataMember]
		public string UnitSymbol { get; set; }

		[DataMember]
		public string UnitAlignment { get; set; }

		[DataMember]
		public string TimeStamp { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public string Icon { get; set; }

		[DataMember]
		public string Color { get; set; }

		[DataMember]
		public string Min { get; set; }

		[DataMember]
		public string Max { get; set; }

		[DataMember]
		public string NodeType { get; set; }

		[DataMember]
		public string NodeParent { get; set; }

		[DataMember]
		public int ReadOnlyFlag { get; set; }

		[Ignore]
		[DataMember]
		public KeyValueStatus Status { get; set; }

		#endregion

		/// <summary>
		/// Starts as KeyValueStatus.Normal, matching ObjKeyValuesView's default constructor.
		/// </summary>
		public ObjKeyValueData ()
		{
			Status = KeyValueStatus.Normal;
		}

		/// <summary>
		/// Copies every IObjKeyValue property, including the unstored UnitSymbol, UnitAlignment and
		/// Status, so a new interface member must be added here too.
		/// </summary>
		public ObjKeyValueData (IObjKeyValue objKv)
		{
			Id = objKv.Id;
			ObjId = objKv.ObjId;
			KeyInfoId = objKv.KeyInfoId;
			Display = objKv.Display;
			Value = objKv.Value;
			Precision = objKv.Precision;
			TypeDescriptor = objKv.TypeDescriptor;
			UnitId = objKv.UnitId;
			UnitSymbol = objKv.UnitSymbol;
			UnitAlignment = objKv.UnitAlignment;
			TimeStamp = objKv.TimeStamp;
			Description = objKv.Description;
			Icon = objKv.Icon;
			Color = objKv.Color;
			Min = objKv.Min;
			Max = objKv.Max;
			NodeType = objKv.NodeType;
			NodeParent = objKv.NodeParent;
			ReadOnlyFlag = objKv.ReadOnlyFlag;
			Status = objKv.Status;
		}

		//  Fake clone method. We want to populate another ObjKeyValueData instance with the same references as this one.
		public ObjKeyValueData Clone ()
		{
			// Same shallow copy as ObjKeyValuesView.Clone; the copy shares its string references
			// with the original.
			var tempKv = new ObjKeyValueData ();
			tempKv.Id = Id;
			tempKv.ObjId = ObjId;
			tempKv.KeyInfoId = KeyInfoId;
			tempKv.Display = Display;
			tempKv.Value = Value;
			tempKv.Precision = Precision;
			tempKv.TypeDescriptor = TypeDescriptor;
			tempKv.UnitId = UnitId;
			tempKv.UnitSymbol = UnitSymbol;
			tempKv.UnitAlignment = UnitAlignment;
			tempKv.TimeStamp = TimeStamp;
			tempKv.Description = Description;
			tempKv.Icon = Icon;
			tempKv.Color = Color;
			tempKv.Min = Min;
			tempKv.Max = Max;
			tempKv.NodeType = NodeType;
			tempKv.NodeParent = NodeParent;
			tempKv.ReadOnlyFlag = ReadOnlyFlag;
			tempKv.Status = Status;
			return tempKv;
		}
	}

}
