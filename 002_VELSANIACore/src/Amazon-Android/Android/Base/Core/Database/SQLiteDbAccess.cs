/*
 * Wraps one SQLite connection behind a base data-access API, turning typed calls, raw SQL and
 * WhereCondition objects into sqlite-net calls. Each public operation takes a single static mutex
 * shared by all instances and checks that the connection still exists. If it does not, the
 * operation logs and returns a default such as 0, default(T) or an empty list. Saving lists,
 * batched deletes and table upgrades each run inside one transaction that is rolled back and
 * rethrown on failure. The constructor opens the file and ensures the mob_table_ver table exists,
 * which InitializeOrUpgrade<T> later reads and writes to track a schema version per table.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using Common.Util;
using VELSANIA.Core.Database.SQLite;
using System.Runtime.CompilerServices;

namespace VELSANIA.Core.Database
{
	public class SQLiteDbAccess : BaseSQLiteDbAccess
	{
		/// <summary>
		/// Null after Dispose; each method checks for this and falls back to a default result
		/// instead of touching the connection.
		/// </summary>
		private SQLiteConnection mSqlConnection;
		private string mDatabaseFile;
		/// <summary>
		/// Static, so every instance, and thus every database file opened through this class, is
		/// serialized through this one lock. Methods that hold it and then call HasTable, Execute
		/// or GetScalar take it again on the same thread. A Mutex allows that nested acquire, and
		/// each WaitOne here is paired with its own ReleaseMutex.
		/// </summary>
		private static Mutex sDbMutex = new Mutex();

		public SQLiteDbAccess(string databaseFilename)
		{
			mDatabaseFile = databaseFilename;
			// Opens the file inside the directory from PathHelper.GetDatabasePath; the 30-second
			// busy timeout makes a locked database wait rather than fail at once.
			mSqlConnection = new SQLiteConnection(DatabaseFilePath);
			mSqlConnection.BusyTimeout = new TimeSpan(0, 0, 30);
			// Must run before InitializeOrUpgrade<T>, which reads and writes mob_table_ver.
			CreateTableVer();
		}

		/// <summary>
		/// Disposes under the lock so no other thread is mid-operation on the connection; a second
		/// call finds it null and does nothing.
		/// </summary>
		public override void Dispose()
		{
			sDbMutex.WaitOne();
			try
			{
				if (mSqlConnection != null)
				{
					mSqlConnection.Dispose();
					mSqlConnection = null;
				}
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
		}

		private void CreateTableVer()
		{
			sDbMutex.WaitOne();
			// Holds one row per table name with its schema version; the name is the primary key,
			// so each name can have only one row.
			string createTableSql = @"create table if not exists ""mob_table_ver""(
                           name varchar(50) primary key,
                           ver int);";

			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return;
				}
				mSqlConnection.Execute(createTableSql);
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
		}

		public static string GetDatabasePath()
		{
			return PathHelper.GetDatabasePath();
		}

		public static string GetDatabaseFilePath(string dbFileName)
		{
			return Path.Combine(GetDatabasePath(), dbFileName);
		}

		private string DatabaseFilePath { get { return GetDatabaseFilePath(mDatabaseFile); } }

		public override void Vacuum()
		{
			sDbMutex.WaitOne();
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return;
				}
				mSqlConnection.Execute("VACUUM;");
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// Returns 0 without a connection; otherwise whatever sqlite-net's CreateTable returns,
		/// cast to int.
		/// </summary>
		public override int CreateTable<T>()
		{
			sDbMutex.WaitOne();
			var result = 0;
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return result;
				}
				result = (int)mSqlConnection.CreateTable<T>();
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return result;
		}

		/// <summary>
		/// Same as CreateTable&lt;T&gt; but for a type known only at run time; unlike the other
		/// methods it does not log when the connection is gone.
		/// </summary>
		public override int CreateTable(Type ty)
		{
			sDbMutex.WaitOne();
			var result = 0;
			try
			{
				if (mSqlConnection == null)
				{
					return result;
				}
				result = (int)mSqlConnection.CreateTable(ty);
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return result;
		}

		public override bool HasTable(string table)
		{
			// Counts rows in sqlite_master whose name exactly matches the bound parameter; any
			// nonzero count means the table exists.
			string query = @"SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = ?";
			var result = GetScalar<int>(query, table);
			return result != 0;
		}

		/// <summary>
		/// Binds args to the ? placeholders in order and returns the first column of the first row
		/// as T; with no connection the result is default(T), so a count reads as 0.
		/// </summary>
		public override T GetScalar<T>(string query, params object[] args)
		{
			sDbMutex.WaitOne();
			var result = default(T);
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return result;
				}
				var command = mSqlConnection.CreateCommand(query, args);
				result = command.ExecuteScalar<T>();
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return result;
		}

		public override int GetItemsCount<T>()
		{
			// Uses the type's short name, quoted, as the table name.
			string query = string.Format("SELECT COUNT(*) FROM \"{0}\"", typeof(T).Name);
			return GetScalar<int>(query);
		}

		public override int GetItemsCount<T>(WhereCondition condition)
		{
			// GetQuery supplies its own leading space and WHERE, or nothing when the condition is
			// empty, in which case every row is counted.
			string query = string.Format("SELECT COUNT(*) FROM \"{0}\" {1}", typeof(T).Name, condition.GetQuery());
			return GetScalar<int>(query, condition.Args.ToArray());
		}

		public override IEnumerable<T> GetView<T>(params object[] args)
		{
			sDbMutex.WaitOne();
			var query = new List<T>();
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return query;
				}
				// T supplies its own SQL: a fresh instance builds the query text from args, and
				// args are not bound as parameters.
				var obj = Activator.CreateInstance<T>();
				query = mSqlConnection.Query<T>(obj.GetQuery(args));
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return query;
		}

		public override List<T> Query<T>(string query, params object[] args)
		{
			sDbMutex.WaitOne();
			var returnedQuery = new List<T>();
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return returnedQuery;
				}
				returnedQuery = mSqlConnection.Query<T>(query, args);
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return returnedQuery;
		}

		public override List<T> Query<T>(WhereCondition condition)
		{
			sDbMutex.WaitOne();
			var returnedQuery = new List<T>();
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return returnedQuery;
				}
				// Example: for type Item and a condition holding the clause "id=?", the query is
				// SELECT * FROM "Item" WHERE id=?; with the condition's args bound in order.
				string query = string.Format("SELECT * FROM \"{0}\"{1};", typeof(T).Name, condition.GetQuery());
				returnedQuery = mSqlConnection.Query<T>(query, condition.Args.ToArray());
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return returnedQuery;
		}

		public override List<T> GetAllItems<T>()
		{
			sDbMutex.WaitOne();
			List<T> query = new List<T>();
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return query;
				}
				// Returns an empty list rather than failing when the table is missing; HasTable
				// takes the mutex again on this thread.
				if (HasTable(typeof(T).Name))
					query = mSqlConnection.Table<T>().ToList();
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return query;
		}

		public override T GetFirst<T>()
		{
			sDbMutex.WaitOne();
			var entry = default(T);
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return entry;
				}
				// Gives default(T) when the table has no rows.
				entry = mSqlConnection.Table<T>().FirstOrDefault();
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return entry;
		}

		public override T GetElementAt<T>(int index)
		{
			sDbMutex.WaitOne();
			var entry = default(T);
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return entry;
				}
				// index counts from zero over the table's rows.
				entry = mSqlConnection.Table<T>().ElementAt(index);
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return entry;
		}

		public override T Find<T>(object pk)
		{
			sDbMutex.WaitOne();
			var entry = default(T);
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return entry;
				}
				entry = mSqlConnection.Find<T>(pk);
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return entry;
		}

		public override T Find<T>(WhereCondition condition)
		{
			sDbMutex.WaitOne();
			var entry = default(T);
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return entry;
				}
				// Uses the mapped table name, which can differ from the short type name used by
				// the count and query methods above. FindWithQuery returns the first matching row;
				// an empty condition makes that the first row of the table.
				TableMapping map = mSqlConnection.GetMapping(typeof(T));
				string query = string.Format("SELECT * FROM \"{0}\"{1}", map.TableName, condition.GetQuery());
				entry = mSqlConnection.FindWithQuery<T>(query, condition.Args.ToArray());
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return entry;
		}

		public override T Find<T>(Expression<Func<T, bool>> predicate)
		{
			sDbMutex.WaitOne();
			var entry = default(T);
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return entry;
				}
				entry = mSqlConnection.Find<T>(predicate);
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return entry;
		}

		public override int Insert(object obj)
		{
			sDbMutex.WaitOne();
			var result = 0;
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return result;
				}
				result = mSqlConnection.Insert(obj);
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return result;
		}

		public override int InsertOrReplace(object obj)
		{
			sDbMutex.WaitOne();
			var result = 0;
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return result;
				}
				var map = mSqlConnection.GetMapping(obj.GetType());
				// The flag named insert actually means the object looks like an existing row: its
				// key is non-null and, for auto-increment keys, also not 0. Because && stops
				// early, the Int64 conversion runs only for auto-increment keys.
				var insert = false;
				object pkValue = null;
				pkValue = map.PK.GetValue(obj);
				if (pkValue != null && !(map.HasAutoIncPK && Convert.ToInt64(pkValue) == 0))
					insert = true;
				if (insert)
				{
					// Auto-increment keys with a nonzero value go straight to Update; other keys
					// are first checked with a COUNT on the key column. Example: auto-increment id
					// 0 inserts, id 7 updates, and a text key "a" with no matching row inserts.
					if (map.HasAutoIncPK)
						result = mSqlConnection.Update(obj);
					else
					{
						if (mSqlConnection.ExecuteScalar<int>("SELECT COUNT(*) FROM \"" + map.TableName + "\" WHERE \"" + map.PK.Name + "\" = ?", pkValue) > 0)
							result = mSqlConnection.Update(obj);
						else
							result += mSqlConnection.Insert(obj);
					}
				}
				else
					result += mSqlConnection.Insert(obj);
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return result;
		}

		public override void ClearAndSaveItems<T>(IEnumerable<T> items, bool isInsertOrReplace = true)
		{
			// Clearing and saving each take the mutex and run separately, so the delete is outside
			// the save transaction; a failure while saving leaves the table already cleared.
			ClearTable<T>();
			SaveItems(items, isInsertOrReplace);
		}

		public override void SaveItems<T>(IEnumerable<T> items, bool isInsertOrReplace = true)
		{
			sDbMutex.WaitOne();
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return;
				}
				// A missing table means nothing is saved and no error is raised.
				if (HasTable(typeof(T).Name))
				{
					// One transaction for the whole list; any failure rolls back every row written
					// so far and rethrows.
					mSqlConnection.BeginTransaction();
					var map = mSqlConnection.GetMapping(typeof(T));
					foreach (var item in items)
					{
						var insert = false;
						object pkValue = null;
						// With isInsertOrReplace false the key is never read and every item goes
						// to Insert.
						if (isInsertOrReplace)
						{
							pkValue = map.PK.GetValue(item);
							// Same existing-row rule as InsertOrReplace, applied to each item.
							if (pkValue != null && !(map.HasAutoIncPK && Convert.ToInt64(pkValue) == 0))
								insert = true;
						}
						if (insert)
						{
							if (map.HasAutoIncPK)
								mSqlConnection.Update(item);
							else
							{
								if (mSqlConnection.ExecuteScalar<int>("SELECT COUNT(*) FROM \"" + map.TableName + "\" WHERE \"" + map.PK.Name + "\" = ?", pkValue) > 0)
									mSqlConnection.Update(item);
								else
								{
									mSqlConnection.Insert(item);
								}
							}
						}
						else
						{
							mSqlConnection.Insert(item);
						}
					}
					mSqlConnection.Commit();
				}
			}
			catch
			{
				mSqlConnection.Rollback();
				throw;
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
		}

		public override int Update(object obj)
		{
			sDbMutex.WaitOne();
			var result = 0;
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return result;
				}
				result = mSqlConnection.Update(obj);
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return result;
		}

		public override int UpdateColumns<T>(string columnName, object newValue, WhereCondition condition)
		{
			sDbMutex.WaitOne();
			var result = 0;
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return result;
				}
				TableMapping map = mSqlConnection.GetMapping(typeof(T));
				// The SET placeholder comes before the condition's placeholders, so newValue is
				// put first in the argument list. Example: column "qty", value 5 and condition
				// "id=?" with "9" give UPDATE "Item" SET "qty" = ? WHERE id=? bound to 5, "9". The
				// result is the number of rows changed.
				string query = string.Format("UPDATE \"{0}\" SET \"{1}\" = ?{2}", map.TableName, columnName, condition.GetQuery());
				var queryArgs = new List<object> { newValue };
				queryArgs.AddRange(condition.Args);
				result = mSqlConnection.Execute(query, queryArgs.ToArray());
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return result;
		}

		public override int Delete(object obj)
		{
			sDbMutex.WaitOne();
			var result = 0;
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return result;
				}
				result = mSqlConnection.Delete(obj);
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return result;
		}

		public override int Delete<T>(object pk)
		{
			sDbMutex.WaitOne();
			var result = 0;
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return result;
				}
				var map = mSqlConnection.GetMapping(typeof(T));
				var pkCol = map.PK;
				if (pkCol == null)
				{
					// Throwing here still releases the lock through the finally block.
					throw new NotSupportedException("Cannot delete " + map.TableName + ": it has no PK");
				}
				var q = string.Format("DELETE FROM \"{0}\" WHERE \"{1}\" = ?", map.TableName, pkCol.Name);
				result = mSqlConnection.Execute(q, pk);
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return result;
		}

		public override int Delete<T>(string columnName, IEnumerable<string> args)
		{
			sDbMutex.WaitOne();
			int result = 0;
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return result;
				}
				mSqlConnection.BeginTransaction();
				StringBuilder appendedString = new StringBuilder();
				List<object> values = new List<object>();
				int count = 0;
				// args is enumerated twice, once for the total and once in the loop, so it must
				// yield the same values both times. With no values, no DELETE runs, 0 is returned
				// and the empty transaction still commits.
				int totalSize = args.Count();
				foreach (string value in args)
				{
					// Append "," except the first one
					if (count % 500 != 0)
						appendedString.Append(",");

					appendedString.Append("?");
					values.Add(value);
					count++;

					// SQLite has a maximum parameter count of 999 (SQLITE_MAX_VARIABLE_NUMBER, which defaults to 999). 
					// In each operation, the delete occurs if we have apppened 500 values or if this is our last value.
					if (count % 500 == 0 || count >= totalSize)
					{
						// Example: 1,200 values run three DELETEs with 500, 500 and 200
						// placeholders, and result sums the rows each one removed. The table name
						// is the type's short name.
						string query = string.Format("DELETE FROM \"{0}\" WHERE \"{1}\" IN ({2});", typeof(T).Name, columnName, appendedString.ToString());
						result += mSqlConnection.Execute(query, values.ToArray());
						// Cleared so the next batch starts fresh; the count % 500 test keeps its
						// first placeholder free of a leading comma.
						appendedString.Clear();
						values.Clear();
					}
				}
				mSqlConnection.Commit();
			}
			catch
			{
				mSqlConnection.Rollback();
				throw;
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return result;
		}

		public override int Delete<T>(WhereCondition condition)
		{
			// Unlike the other deletes, the table name is not quoted here; an empty condition
			// deletes every row. Execute takes the mutex itself.
			string query = string.Format("DELETE FROM {0}{1};", typeof(T).Name, condition.GetQuery());
			return Execute(query, condition.Args.ToArray());
		}

		public override void MultipleDelete<T>(IEnumerable<T> items)
		{
			sDbMutex.WaitOne();
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return;
				}
				// Each item is deleted by its primary key inside one transaction, so one failure
				// undoes them all.
				mSqlConnection.BeginTransaction();
				foreach (T item in items)
				{
					mSqlConnection.Delete(item);
				}
				mSqlConnection.Commit();
			}
			catch
			{
				mSqlConnection.Rollback();
				throw;
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
		}

		public override void MultipleDelete<T>(IEnumerable<WhereCondition> conditions)
		{
			sDbMutex.WaitOne();
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return;
				}
				mSqlConnection.BeginTransaction();
				var commonQueryString = string.Format("DELETE FROM {0}", typeof(T).Name);
				foreach (var item in conditions)
				{
					// One DELETE per condition, each with its own bound args; an empty condition
					// in the list deletes every row of the table. Execute takes the mutex again on
					// this thread.
					var queryString = string.Format("{0}{1};", commonQueryString, item.GetQuery());
					Execute(queryString, item.Args.ToArray());
				}
				mSqlConnection.Commit();
			}
			catch
			{
				mSqlConnection.Rollback();
				throw;
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
		}

		public override int ClearTable<T>()
		{
			// Returns 0 when the table does not exist, otherwise the number of rows deleted.
			if (HasTable(typeof(T).Name))
				return Execute(string.Format("DELETE FROM \"{0}\"", typeof(T).Name));
			return 0;
		}

		public override int Execute(string query, params object[] args)
		{
			sDbMutex.WaitOne();
			var result = 0;
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return result;
				}
				result = mSqlConnection.Execute(query, args);
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return result;
		}

		public override int InitializeOrUpgrade<T>()
		{
			var returnValue = 0;
			sDbMutex.WaitOne();
			try
			{
				if (mSqlConnection == null)
				{
					D.LogC("SQL Connection not available.");
					return returnValue;
				}
				mSqlConnection.BeginTransaction();
				// T supplies its target version, the names its table has had and the scripts to
				// run between versions.
				var obj = Activator.CreateInstance<T>();
				int latestVersion = obj.GetTableVersion();
				string[] tableNames = obj.GetOldTableNames().ToArray();
				// One ? per old name, e.g. three names give ?,?,?.
				string inValues = string.Join(",", tableNames.Select(n => "?").ToArray());

				//Check if table exists
				string query = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name in (" + inValues + ");";
				SQLiteCommand command = mSqlConnection.CreateCommand(query, tableNames);
				var count = command.ExecuteScalar<int>();
				// No table under any of those names yet: create it from the mapping and record the
				// target version under the type's name.
				if (count == 0)
				{
					//Table doesn't exist, create it.
					returnValue = (int)mSqlConnection.CreateTable<T>();
					mSqlConnection.Execute("INSERT INTO mob_table_ver VALUES(?, ?);", typeof(T).Name, latestVersion);
				}
				else
				{
					//Table already exists, check for upgrades.
					query = "SELECT ver FROM mob_table_ver WHERE name IN (" + inValues + ") ORDER BY ver desc limit 1;";
					// Reads the highest version stored under any of the names, so a table with a
					// new name still finds the version stored under an old one.
					command = mSqlConnection.CreateCommand(query, tableNames);
					var currentVersion = command.ExecuteScalar<int>();
					// A result of 0 is treated as no entry, and such a table counts as version 1.
					if (currentVersion == 0)
					{
						//no ver entry found for this table, add the table into mob_table_ver.
						currentVersion = 1;
						mSqlConnection.Execute("INSERT INTO mob_table_ver VALUES(?, ?);", typeof(T).Name, currentVersion);
					}
					// Example: stored version 1, target 3: the pre-upgrade scripts for 1 to 3 run,
					// CreateTable is called for T's current mapping, the post-upgrade scripts run,
					// then the row for the type name is set to 3. A stored version at or above the
					// target changes nothing.
					if (currentVersion < latestVersion)
					{
						List<string> preUpgradeScripts = obj.GetPreUpgradeScript(currentVersion, latestVersion);
						foreach (string sql in preUpgradeScripts)
						{
							mSqlConnection.Execute(sql);
						}
						returnValue = (int)mSqlConnection.CreateTable<T>();
						List<string> postUpgradeScripts = obj.GetPostUpgradeScript(currentVersion, latestVersion);
						foreach (string sql in postUpgradeScripts)
						{
							mSqlConnection.Execute(sql);
						}
						// The version row is looked up under the current type name only; if the
						// highest version came from an old name, a new row is added and the old
						// one is left as it is.
						SQLiteCommand commandVer = mSqlConnection.CreateCommand("SELECT ver FROM mob_table_ver WHERE name == ?;", typeof(T).Name);
						int verEntry = commandVer.ExecuteScalar<int>();
						if (verEntry == 0)
						{
							mSqlConnection.Execute("INSERT INTO mob_table_ver VALUES(?, ?);", typeof(T).Name, latestVersion);
						}
						else
						{
							mSqlConnection.Execute("UPDATE mob_table_ver SET ver = ? WHERE name = ?;", latestVersion, typeof(T).Name);
						}
					}
				}
				// Everything from table creation to version bookkeeping commits together, or is
				// rolled back and rethrown.
				mSqlConnection.Commit();
			}
			catch
			{
				mSqlConnection.Rollback();
				throw;
			}
			finally
			{
				sDbMutex.ReleaseMutex();
			}
			return returnValue;
		}
	}
}
