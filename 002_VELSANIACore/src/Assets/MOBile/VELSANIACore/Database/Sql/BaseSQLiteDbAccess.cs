/*
 * Declares the abstract database access contract: table creation and checks, scalar and count
 * queries, typed row queries and lookups, inserts, updates, deletes, bulk saves, raw statement
 * execution, vacuum and disposal. Code written against these members works with any subclass,
 * including the no-op NullSQLiteDbAccess. Members that return rows require new() so that
 * implementations can create T instances.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace VELSANIA.Core.Database
{
	public abstract class BaseSQLiteDbAccess
	{
		public abstract void Dispose();
		public abstract void Vacuum();
		public abstract int CreateTable<T>();
		public abstract int CreateTable(Type ty);
		public abstract bool HasTable(string table);
		public abstract T GetScalar<T>(string query, params object[] args);
		public abstract int GetItemsCount<T>();
		public abstract int GetItemsCount<T>(WhereCondition condition);
        public abstract IEnumerable<T> GetView<T>(params object[] args) where T: IDbView,new ();
		public abstract List<T> Query<T>(string query, params object[] args) where T : new();
		public abstract List<T> Query<T>(WhereCondition condition) where T : new();
		public abstract List<T> GetAllItems<T>() where T : new();
		public abstract T GetFirst<T>() where T :new ();
		public abstract T GetElementAt<T>(int index) where T :new ();
		/// <summary>
		/// The three Find overloads locate a single row by primary key, by WhereCondition or by a
		/// LINQ expression over T.
		/// </summary>
		public abstract T Find<T> (object pk) where T: new();
		public abstract T Find<T> (WhereCondition condition) where T: new();
		public abstract T Find<T> (Expression<Func<T, bool>> predicate) where T: new();
		public abstract int Insert(object obj);
		public abstract int InsertOrReplace(object obj);
		/// <summary>
		/// isInsertOrReplace defaults to true in both bulk saves; a call made through this base
		/// type uses this default, whatever default an override declares.
		/// </summary>
		public abstract void ClearAndSaveItems<T>(IEnumerable<T> items, bool isInsertOrReplace = true) where T: new();
		public abstract void SaveItems<T>(IEnumerable<T> items, bool isInsertOrReplace = true);
		public abstract int Update(object obj);
		public abstract int UpdateColumns<T>(string columnName, object newValue, WhereCondition condition);
		public abstract int Delete(object obj);
		public abstract int Delete<T>(object pk);
		public abstract int Delete<T>(string columnName, IEnumerable<string> args);
		public abstract int Delete<T>(WhereCondition condition);    
		public abstract void MultipleDelete<T>(IEnumerable<T> items);
		public abstract void MultipleDelete<T>(IEnumerable<WhereCondition> conditions);
		public abstract int ClearTable<T>() where T: new();
		public abstract int Execute(string query, params object[] args);
		public abstract int InitializeOrUpgrade<T>() where T : IUpgradableTable, new();
	}
}
