/*
 * Implements the database contract as a null object, so nothing is stored, read or changed. Every
 * create, write, delete and execute call returns 0 or does nothing, and HasTable reports false.
 * Queries return a fresh empty list, and single-row reads return default(T), which is null for
 * class types. Code holding this instance can call any member without a real database, but it must
 * treat null lookups as not found.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;

namespace VELSANIA.Core.Database
{
    public class NullSQLiteDbAccess : BaseSQLiteDbAccess
    {
        /// <summary>
        /// Holds no state, so any two instances behave the same.
        /// </summary>
        public NullSQLiteDbAccess()
        {
        }

        public override void Dispose()
        {
            return;
        }

        public override void Vacuum()
        {
            return;
        }

        public override int CreateTable<T>()
        {
            return 0;
        }

        public override int CreateTable(Type ty)
        {
            return 0;
        }

        public override bool HasTable(string table)
        {
            // Always false, so code that creates missing tables sees every table as missing.
            return false;
        }

        public override T GetScalar<T>(string query, params object[] args)
        {
            return default(T);
        }

        public override int GetItemsCount<T>()
        {
            return 0;
        }

        public override int GetItemsCount<T>(WhereCondition condition)
        {
            return 0;
        }

        public override IEnumerable<T> GetView<T>(params object[] args)
        {
            return new List<T>();
        }

        public override List<T> Query<T>(string query, params object[] args)
        {
            // A new list is made on each call, so a caller that edits the result, for example with
            // RemoveAll, changes nothing shared.
            return new List<T>();
        }

        public override List<T> Query<T>(WhereCondition condition)
        {
            return new List<T>();
        }

        public override List<T> GetAllItems<T>() 
        {
            return new List<T>();
        }

        public override T GetFirst<T>()
        {
            // Returns default(T) rather than new T(), so callers get null for class types and
            // zero-filled values for structs.
            return default(T);
        }

        public override T GetElementAt<T>(int index)
        {
            return default(T);
        }

        public override T Find<T>(object pk)
        {
            return default(T);
        }

        public override T Find<T>(WhereCondition condition)
        {
            return default(T);
        }

        public override T Find<T>(Expression<Func<T, bool>> predicate)
        {
            return default(T);
        }

        public override int Insert(object obj)
        {
            return 0;
        }

        public override int InsertOrReplace(object obj)
        {
            return 0;
        }

        /// <summary>
        /// The items are never enumerated, so a lazy sequence passed here is not evaluated.
        /// </summary>
        public override void ClearAndSaveItems<T>(IEnumerable<T> items, bool isInsertOrReplace = true)
        {
        }

        public override void SaveItems<T>(IEnumerable<T> items, bool isInsertOrReplace = true)
        {
        }

        public override int Update(object obj)
        {
            return 0;
        }

        public override int UpdateColumns<T>(string columnName, object newValue, WhereCondition condition)
        {
            return 0;
        }

        public override int Delete(object obj)
        {
            return 0;
        }

        public override int Delete<T>(object pk)
        {
            return 0;
        }

        public override int Delete<T>(string columnName, IEnumerable<string> args)
        {
            return 0;
        }

        public override int Delete<T>(WhereCondition condition)
        {
            return 0;
        }

        public override void MultipleDelete<T>(IEnumerable<T> items)
        {
        }

        public override void MultipleDelete<T>(IEnumerable<WhereCondition> conditions)
        {
        }

        public override int ClearTable<T>() 
        {
            return 0;
        }

        /// <summary>
        /// The query text and arguments are ignored, and 0 is returned whatever the statement.
        /// </summary>
        public override int Execute(string query, params object[] args)
        { 
            return 0;
        }

        /// <summary>
        /// Returns 0 without creating or upgrading anything.
        /// </summary>
        public override int InitializeOrUpgrade<T>()
        {
            return 0;
        }
    }
}
