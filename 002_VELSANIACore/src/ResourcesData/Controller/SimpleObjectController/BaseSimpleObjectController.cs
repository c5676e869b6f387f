/*
 * Loads a list of simple objects for one origin on a background request thread and reports it
 * through events. GetData builds a request parameter that carries the origin and, only while the
 * core state is CsConnectedOnline, the subclass's API command. GetDataAction runs those commands,
 * then NotifyChanges reads the rows for the origin from the local server database and raises
 * OnData or OnDataFailed on the respond thread. Each row takes its caption and description from
 * the key-value table, using the two key info ids the subclass supplies. GetKeyValueDisplay,
 * GetCaption and GetSubCaption format those two strings according to DataMode and DisplayMode.
 */
using Common.System;
namespace VELSANIA.Core.ResourcesData.Controller.SimpleObject
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common.Data;
    using Common.Helper;
    using VELSANIA.Core.Database;
    using VELSANIA.Core.Helpers;
    using VELSANIA.Core.ResourcesData.Model;
    using VELSANIA.Core.States;

    /// <summary>
    /// TObjTable is the object table queried by origin; TObjKeyValueTable only supplies, through
    /// its type name, the key-value table that PopulateDisplayData reads.
    /// </summary>
    public abstract class BaseSimpleObjectController<TObjTable, TObjKeyValueTable> : BaseResourcesDataController, ISimpleObjectController, IRequestRespond
        where TObjTable : BaseObjectsTable, new()
        where TObjKeyValueTable : BaseObjKeyValuesTable, new()
	{
        /// <summary>
        /// Raised on the respond thread with the rows read for the requested origin when no command
        /// ended in CsError.
        /// </summary>
        public event Action<object, SimpleObjectEventArgs> OnData;
        /// <summary>
        /// Raised instead of OnData when at least one command ended in CsError; the argument still
        /// holds whatever rows the local database has for the origin.
        /// </summary>
        public event Action<object, SimpleObjectEventArgs> OnDataFailed;
        /// <summary>
        /// Queued to the respond thread at the start of each background run, before any command
        /// executes.
        /// </summary>
        public event Action<object> OnDataLoading;

		public abstract SimpleObjectDataMode DataMode { get; }
        public abstract SimpleObjectDisplayMode DisplayMode { get; }
		/// <summary>
		/// Key info id whose value becomes the caption in PopulateDisplayData.
		/// </summary>
		protected abstract string FirstKeyInfoId { get; }
		/// <summary>
		/// Key info id whose value becomes the description in PopulateDisplayData.
		/// </summary>
		protected abstract string SecondKeyInfoId { get; }

        public BaseSimpleObjectController()
        {
        }
        
        /// <summary>
        /// When the core is not online the request still runs with no commands, so listeners get
        /// OnDataLoading and then OnData with the rows already stored locally for the origin.
        /// </summary>
        public void GetData(string origin, string location)
        {
            BackgroundThreadRequestParam requestParam = new BackgroundThreadRequestParam();
            // The origin travels in Extra because GetDataAction receives only the parameter
            // object.
            requestParam.Extra = origin;

            if (CoreManager.Instance.Machine.State.Name == SystemCoreState.CsConnectedOnline)
            {
                // forceRefresh is false here, and the command is stored under one fixed key, so a
                // request holds at most one command.
                requestParam.Commands.Add("GetSimpleObjectCommand", GetSimpleObjectAPICommand(origin, location, false));
            }

            this.BeginInvokeOnRequestThread(this.GetDataAction, this.CancelGetDataAction, requestParam);
        }

        public void CancelRequests()
        {
            this.CancelPendingRequests();
        }

        /// <summary>
        /// Example: Caption "A" and Description "B" give "A - B" for CapDesc and "B - A" for
        /// DescCap; a mode not listed gives an empty string.
        /// </summary>
        public string GetKeyValueDisplay(SimpleObjectData data)
        {
            switch (DataMode)
            {
                case SimpleObjectDataMode.Caption:
                    return data.Caption;

                case SimpleObjectDataMode.Description:
                    return data.Description;

                case SimpleObjectDataMode.CapDesc:
                    return string.Format("{0} - {1}", data.Caption, data.Description);

                case SimpleObjectDataMode.DescCap:
                    return string.Format("{0} - {1}", data.Description, data.Caption);

                default:
                    break;
            }

            return string.Empty;
        }

        /// <summary>
        /// Type1 and Type2 show the caption alone, Type3 joins caption and description, and any
        /// other mode falls back to the caption.
        /// </summary>
        public string GetCaption(SimpleObjectData data)
        {
            switch (this.DisplayMode)
            {
                case SimpleObjectDisplayMode.Type1:
                case SimpleObjectDisplayMode.Type2:
                    return data.Caption;

                case SimpleObjectDisplayMode.Type3:
                    return string.Format("{0} - {1}", data.Caption, data.Description);
            }

            return data.Caption;
        }

        /// <summary>
        /// Type2 and Type3 have no sub-caption, Type3 because the description is already in its
        /// caption; other modes show the description.
        /// </summary>
        public string GetSubCaption(SimpleObjectData data)
        {
            switch (this.DisplayMode)
            {
                case SimpleObjectDisplayMode.Type2:
                case SimpleObjectDisplayMode.Type3:
                    return string.Empty;
            }

            return data.Description;
        }

        /// <summary>
        /// Runs on the request thread. Commands run one after another in dictionary order and an
        /// error does not stop later ones, but CsUserCancel returns at once, so neither OnData nor
        /// OnDataFailed is raised for a cancelled run.
        /// </summary>
        protected void GetDataAction(BackgroundThreadRequestParam param)
        {
            this.BeginInvokeOnRespondThread(() =>
            {
                if (OnDataLoading != null)
                {
                    OnDataLoading(this);
                }
            });

            bool hasError = false;
            foreach (KeyValuePair<string, APICommand> entry in param.Commands)
            {
                entry.Value.Execute();

                switch (entry.Value.Result.State)
                {
                    case ResultState.CsUserCancel:
                        return;

                    case ResultState.CsError:
                        hasError = true;
                        break;

                    case ResultState.CsSuccess:
                    default:
                        break;
                }
            }

            // Extra holds the origin string set in GetData; a value of any other type yields null.
            string origin = param.Extra as string;

            NotifyChanges(hasError, origin);
        }

        /// <summary>
        /// Called when the pending request is cancelled; asks each command of the request to stop.
        /// </summary>
        protected void CancelGetDataAction(BackgroundThreadRequestParam param)
        {
            foreach (KeyValuePair<string, APICommand> entry in param.Commands)
            {
                entry.Value.Cancel();
            }
        }

        protected void NotifyChanges(bool hasError, string origin)
        {
            // The database reads run here on the calling thread, before the switch to the respond
            // thread, so handlers receive a finished list.
            SimpleObjectEventArgs arg = ConstructEventArgument(origin);

            this.BeginInvokeOnRespondThread(() =>
            {
                if (hasError)
                {
                    if (OnDataFailed != null)
                    {
                        OnDataFailed(this, arg);
                    }
                }
                else
                {
                    if (OnData != null)
                    {
                        OnData(this, arg);
                    }
                }
            });
        }

        /// <summary>
        /// Virtual so a subclass can build a different argument. The default lists every row of the
        /// object table whose Origin equals the origin, empty when none match, and costs one extra
        /// key-value query per row.
        /// </summary>
        protected virtual SimpleObjectEventArgs ConstructEventArgument(string origin)
        {
            SimpleObjectEventArgs args = new SimpleObjectEventArgs(this);

            List<TObjTable> result = CoreManager.Instance.ServerDb.DbAccess.Query<TObjTable>(this.GetQueryByOrigin(typeof(TObjTable).Name, origin));
            args.SimpleObjects = new List<SimpleObjectData>();
            foreach (TObjTable row in result)
            {
                SimpleObjectData data = new SimpleObjectData();

                data.Id = row.Id;
                data.Origin = row.Origin;
                data.LocationId = row.LocationId;

                this.PopulateDisplayData(row.Id, data);

                args.SimpleObjects.Add(data);
            }

            return args;
        }

        /// <summary>
        /// If a key info id has no row, the matching field keeps its earlier value; if several rows
        /// share an id, the first one wins.
        /// </summary>
        protected void PopulateDisplayData(string objID, SimpleObjectData data)
        {
            List<ObjKeyValuesView> keyValues = CoreManager.Instance.ServerDb.DbAccess.Query<ObjKeyValuesView>(new ObjKeyValuesView().GetQueryForAnObjKvs(typeof(TObjKeyValueTable).Name, objID, this.FirstKeyInfoId, this.SecondKeyInfoId));
            ObjKeyValuesView captionKeyValue = keyValues.FirstOrDefault(i => i.KeyInfoId == this.FirstKeyInfoId);
            if (captionKeyValue != null)
            {
                data.Caption = captionKeyValue.Display;
            }

            ObjKeyValuesView descKeyValue = keyValues.FirstOrDefault(i => i.KeyInfoId == this.SecondKeyInfoId);
            if (descKeyValue != null)
            {
                data.Description = descKeyValue.Display;
            }
        }

        protected string GetQueryByOrigin(string tableName, string origin)
        {
            const string QUERY_BY_ORIGIN = "SELECT * FROM {0} objTbl WHERE objTbl.Origin = '{1}'";
            // Single quotes are doubled, so origin a'b becomes 'a''b' inside the SQL literal; a
            // null origin formats as an empty string, giving Origin = ''.
            string safeOrigin = origin == null ? null : origin.Replace("'", "''");
            return string.Format(QUERY_BY_ORIGIN, tableName, safeOrigin);
        }
        
        /// <summary>
        /// Supplies the API command for one fetch; GetData calls it only while online.
        /// </summary>
        protected abstract APICommand GetSimpleObjectAPICommand(string origin, string location, bool forceRefresh);

        /// <summary>
        /// Method to retrieve last processed object date.
        /// </summary>
        /// <param name="type">Update reason.</param>
        public static DateTimeOffset GetLastProcessTime<T>(int type) where T : BaseLastUpdatedTable, new()
        {
            // Returned unchanged when no row of T has the given Type value.
            DateTimeOffset result = DateTimeOffset.MinValue;
            WhereCondition whereCondition = new WhereCondition();
            // The column name comes from the Type member of T, so renaming that member renames the
            // condition too.
            whereCondition.AddWhere(MembersOf<T>.GetName(x => x.Type), WhereCondition.TypeExpression.Equal, type);
            T updateObject = CoreManager.Instance.ServerDb.DbAccess.Find<T>(whereCondition);
            if (updateObject != null)
            {
                // LastUpdated is stored as text; the parse result flag is ignored, so the method
                // returns whatever the helper writes to the out parameter.
                DateTimeHelper.TryParseFromWebAccessFormat(updateObject.LastUpdated, out result);
            }

            return result;
        }
	}

    /// <summary>
    /// Event argument for OnData and OnDataFailed; the controller itself is passed as user state.
    /// </summary>
    public class SimpleObjectEventArgs : BaseEventArgs
    {
        public List<SimpleObjectData> SimpleObjects { get; set; }

        public SimpleObjectEventArgs(object userState) : base(userState)
        {
        }
    }
}
