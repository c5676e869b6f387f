/*
 * Turns an API response into object rows and their key-value rows, then brings the local server
 * database in line with them. ParseResult calls the derived class's ParseObjects and copies the
 * response's process time. On a full list for a bulk request it clears existing data, either whole
 * tables or only rows tied to the requested locations. It then deletes invalid objects with their
 * key-values, saves the valid ones, and stamps LastUpdatedTime. Whether mIds is null decides
 * between bulk and per-id behaviour, and mLocations decides how far clearing reaches.
 */
using System.Collections.Generic;
using VELSANIA.Core.Database;
using Common.Helper;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using System.Linq;
using System;
using VELSANIA.Core.Main.Session.Model;

namespace VELSANIA.Core.ResourcesData.Controller
{
    public abstract class BaseGetObjKeyValuesCommand<TObjTable, TObjKeyValueTable> : APICommand
                                            where TObjTable : BaseObjectsTable, new()
                                            where TObjKeyValueTable : BaseObjKeyValuesTable, new()
    {
        protected string mOrigin;
        protected string[] mCategories;
        protected string[] mNames;
        protected string[] mLocations;
        protected string[] mIds;
        protected DateTimeOffset mLastProcessTime;

        protected abstract ObjKeyValueContainer<TObjTable, TObjKeyValueTable> ParseObjects(WaHttpResponse response);
        public DateTimeOffset ProcessTime { get; set; }

        protected bool mNeedDeleteObject = true;

        /// <summary>
        /// Stores the request filters as given, without copying. A null mIds marks a bulk request,
        /// which enables table clearing and the stamp on every row.
        /// </summary>
        public BaseGetObjKeyValuesCommand(string origin, string[] categories, string[] names, string[] locations, string[] ids, DateTimeOffset lastProcessTime)
        : base()
        {
            mOrigin = origin;
            mCategories = categories;
            mNames = names;
            mLocations = locations;
            mIds = ids;
            mLastProcessTime = lastProcessTime;
        }

        protected override void ParseResult()
        {
            // Starts true only on a first sync, when no previous process time exists. Later it is
            // forced true only if key-values arrive.
            IsDataUpdated = (mLastProcessTime == DateTimeOffset.MinValue) ? true : false;

            ObjKeyValueContainer<TObjTable, TObjKeyValueTable> objKeyValuesContainer = ParseObjects(Result.Value);
            ProcessTime = objKeyValuesContainer.ProcessTime;

            // Clearing happens only when the server reports a complete list for a request not
            // limited to ids, so rows missing from the response do not survive. A full list
            // requested with ids leaves existing data untouched.
            if (objKeyValuesContainer.IsFullList && mIds == null)
            {
                ClearDBDatas();
            }

            // The gate is the key-value count, not the object count. A response with objects but
            // no key-values saves and deletes nothing, and skips the bulk timestamp.
            if (objKeyValuesContainer.ObjKeyValueList.Count > 0)
            {
                IsDataUpdated = true;

                var validObjs = new List<TObjTable>();
                var validObjKvs = new List<TObjKeyValueTable>();
                var invalidObjs = new List<TObjTable>();

                foreach (var obj in objKeyValuesContainer.ObjectList)
                {
                    if (obj.Valid)
                    {
                        validObjs.Add(obj);
                        // Only key-values whose ObjId matches a valid object are kept, so those
                        // belonging to invalid or unlisted objects are dropped. The Where scan
                        // repeats for each object.
                        validObjKvs.AddRange(objKeyValuesContainer.ObjKeyValueList.Where(i => i.ObjId == obj.Id));
                    }
                    else
                    {
                        invalidObjs.Add(obj);
                    }
                }

                // Invalid objects are removed before the valid rows are saved.
                DeleteObjects(invalidObjs);

                // The same flag that allows object deletion also controls saving objects. When it
                // is false, only key-value rows are written.
                if (mNeedDeleteObject)
                {
                    CoreManager.Instance.ServerDb.DbAccess.SaveItems(validObjs);
                }

                CoreManager.Instance.ServerDb.DbAccess.SaveItems(validObjKvs);

                // The bulk stamp needs a real process time and runs only inside the non-empty
                // branch. The per-id stamp below runs even when no key-values came back.
                if (mIds == null && ProcessTime != DateTimeOffset.MinValue)
                {
                    UpdateLastUpdatedTimeForAll(ProcessTime);
                }
            }

            if (mIds != null && ProcessTime != DateTimeOffset.MinValue)
            {
                UpdateLastUpdatedTime(ProcessTime);
            }
        }

        protected virtual void ClearDBDatas()
        {
            if (mLocations != null && mLocations.Length > 0)
            {
                var db = CoreManager.Instance.ServerDb.DbAccess;

                var location = new LocationsCacheTable();
                // Resolves the requested location ids to cached location rows, whose Type and Guid
                // drive the delete conditions.
                var locationList = db.Query<LocationsCacheTable>(location.GetQueryWithLocationIds(mLocations));

                if (locationList != null)
                {
                    string objTableName = typeof(TObjTable).Name;
                    string objKvTableName = typeof(TObjKeyValueTable).Name;
                    string locTableName = typeof(LocationsCacheTable).Name;
                    foreach (var loc in locationList)
                    {
                        // Key-values must go first, because their delete reaches the location by
                        // joining through the object table. Once the objects are deleted, that
                        // join can no longer match them.
                        RemoveObjKvDataByLocation(loc, objKvTableName, objTableName, locTableName);
                        RemoveObjectDataByLocation(loc, objTableName, locTableName);
                    }
                }
            }
            else
            {
                // With no location filter, both tables are emptied completely.
                CoreManager.Instance.ServerDb.DbAccess.ClearTable<TObjTable>();
                CoreManager.Instance.ServerDb.DbAccess.ClearTable<TObjKeyValueTable>();
            }
        }

        /// <summary>
        /// Key-value rows of the given objects are always deleted, one equality condition per
        /// object Id. The objects themselves are deleted only when mNeedDeleteObject is set. A null
        /// or empty list does nothing.
        /// </summary>
        protected virtual void DeleteObjects(List<TObjTable> objList)
        {
            if (objList != null && objList.Count > 0)
            {
                if (mNeedDeleteObject)
                {
                    CoreManager.Instance.ServerDb.DbAccess.MultipleDelete(objList);
                }

                var strObjId = MembersOf<TObjKeyValueTable>.GetName(x => x.ObjId);
                var conditions = new List<WhereCondition>();

                foreach (var item in objList)
                {
                    conditions.Add(new WhereCondition(strObjId, WhereCondition.TypeExpression.Equal, item.Id));
                }

                CoreManager.Instance.ServerDb.DbAccess.MultipleDelete<TObjKeyValueTable>(conditions);
            }
        }

        protected virtual void UpdateLastUpdatedTimeForAll(DateTimeOffset processTime)
        {
            // No clause is added to the WhereCondition, so the update is not narrowed to any ids
            // here. The time is written in the web-access string format.
            CoreManager.Instance.ServerDb.DbAccess.UpdateColumns<TObjTable>(MembersOf<TObjTable>.GetName(x => x.LastUpdatedTime),
                                                                            DateTimeHelper.ParseToWebAccessFormat(processTime),
                                                                            new WhereCondition());
        }

        protected virtual void UpdateLastUpdatedTime(DateTimeOffset processTime)
        {
            // Add id condition
            WhereCondition condition = new WhereCondition();
            // Turning off AND joins the per-id equalities with OR. For example, ids "a" and "b"
            // update the rows with Id = a or Id = b.
            condition.IsAndType = false;
            var strId = MembersOf<TObjTable>.GetName(x => x.Id);

            foreach (var id in mIds)
            {
                condition.AddWhere(strId, WhereCondition.TypeExpression.Equal, id);
            }

            CoreManager.Instance.ServerDb.DbAccess.UpdateColumns<TObjTable>(MembersOf<TObjTable>.GetName(x => x.LastUpdatedTime), DateTimeHelper.ParseToWebAccessFormat(processTime), condition);
        }

        protected int RemoveObjKvDataByLocation(LocationsCacheTable location, string objKvTableName, string objTableName, string locTableName)
        {
            // Placeholder {0} is the key-value table, {1} the object table and {2} the location
            // table, filled by typeName. The location-type condition is appended inside the
            // subquery before the closing parenthesis.
            string deleteQuery = "DELETE FROM {0} WHERE Id IN (\n" +
                             "                             SELECT kv.Id FROM {0} kv\n" +
                             "                             LEFT JOIN {1} objTbl ON kv.ObjId = objTbl.Id\n" +
                             "                             LEFT JOIN {2} locTbl ON objTbl.LocationId = locTbl.Guid";

            deleteQuery += DbQueryHelper.GetLocationTypeCondition(location.Type, location.Guid);
            deleteQuery += ")";
            deleteQuery = string.Format(deleteQuery, objKvTableName, objTableName, locTableName);

            // Returns the integer result of Execute for the built statement.
            return CoreManager.Instance.ServerDb.DbAccess.Execute(deleteQuery);
        }

        protected int RemoveObjectDataByLocation(LocationsCacheTable location, string objTableName, string locTableName)
        {
            // Same pattern as the key-value delete, but with only the object and location tables,
            // as {0} and {1}.
            string deleteQuery = "DELETE FROM {0} WHERE Id IN (\n" +
                             "                             SELECT objTbl.Id FROM {0} objTbl\n" +
                             "                             LEFT JOIN {1} locTbl ON objTbl.LocationId = locTbl.Guid";

            deleteQuery += DbQueryHelper.GetLocationTypeCondition(location.Type, location.Guid);
            deleteQuery += ")";
            deleteQuery = string.Format(deleteQuery, objTableName, locTableName);

            return CoreManager.Instance.ServerDb.DbAccess.Execute(deleteQuery);
        }

        /// <summary>
        /// Replaces the row for a given Type. Existing rows with that Type are deleted and a single
        /// new one is inserted, so repeated calls do not pile up rows.
        /// </summary>
        protected void UpdateLastUpdatedTable<TLastUpdatedTable>(string lastUpdated, int type) where TLastUpdatedTable : BaseLastUpdatedTable, new()
        {
            var lastUpdatedTable = new TLastUpdatedTable()
            {
                LastUpdated = lastUpdated,
                Type = type
            };

            var conditions = new WhereCondition();
            conditions.AddWhere(MembersOf<TLastUpdatedTable>.GetName(x => x.Type), WhereCondition.TypeExpression.Equal, lastUpdatedTable.Type.ToString());

            CoreManager.Instance.ServerDb.DbAccess.Delete<TLastUpdatedTable>(conditions);

            CoreManager.Instance.ServerDb.DbAccess.Insert(lastUpdatedTable);
        }

        protected void UpdateLocationLastUpdatedTable<TLocationLastUpdatedTable>(string lastUpdated, int type) where TLocationLastUpdatedTable : BaseLocationLastUpdatedTable, new()
        {
            // Does nothing without locations. Only the first location is recorded, keyed by
            // origin, location and type.
            if (mLocations != null && mLocations.Length > 0)
            {
                var lastUpdatedTable = new TLocationLastUpdatedTable()
                {
                    Origin = mOrigin,
                    LocationId = mLocations[0],
                    LastUpdated = lastUpdated,
                    Type = type
                };

                var conditions = new WhereCondition();

                conditions.AddWhere(MembersOf<TLocationLastUpdatedTable>.GetName(x => x.Origin), WhereCondition.TypeExpression.Equal, lastUpdatedTable.Origin);
                conditions.AddWhere(MembersOf<TLocationLastUpdatedTable>.GetName(x => x.LocationId), WhereCondition.TypeExpression.Equal, lastUpdatedTable.LocationId);
                conditions.AddWhere(MembersOf<TLocationLastUpdatedTable>.GetName(x => x.Type), WhereCondition.TypeExpression.Equal, lastUpdatedTable.Type.ToString());

                CoreManager.Instance.ServerDb.DbAccess.Delete<TLocationLastUpdatedTable>(conditions);

                CoreManager.Instance.ServerDb.DbAccess.Insert(lastUpdatedTable);
            }
        }
    }
}
