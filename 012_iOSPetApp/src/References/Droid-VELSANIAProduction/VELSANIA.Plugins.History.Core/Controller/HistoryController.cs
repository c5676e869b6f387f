/*
 * Serves the history screens: it queues server refreshes of history key values and history samples
 * on a request thread, then reads the server cache database to build graph data and raises events
 * on the respond thread. The key-value and history-data Get methods put commands into a
 * BackgroundThreadRequestParam, with the key-value controller's commands added before the history
 * ones and the refresh flag in Extra. Their Action methods run those commands only when refresh is
 * set, return without a final event on cancellation, and otherwise always finish by reading the
 * cache. Graph points come from the cached history rows, and each point's batch day number comes
 * from the batches of the location that GetCurrentBatch settles on. The static helpers turn a
 * HistorySetting and the current batch day number into a history mode and a date range, or convert
 * a saved range between batch and date modes.
 */
#region USING DIRECTIVES
using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.History.Core.Model;
using Common.Data;
using Common.Helper;
using Common.Util;
using static VELSANIA.Core.VersionManager;
using VELSANIA.Core.Plugins;
using VELSANIA.Core.Database;
using VELSANIA.Plugins.History.Core.Database;
#endregion

namespace VELSANIA.Plugins.History.Core.Controller
{
	public class HistoryController : IHistoryController, IKeyInfoController, IRequestRespond
	{
        // Constans
        public enum RangeType
        {
            /// <summary>
            /// The seven primary range kinds; the value stored in HistorySetting.HistoryType is
            /// cast straight to this enum.
            /// </summary>
            Last24Hr,
            LastWeek,
            LastTwoWeeks,
            LastMonth,
			CurrentBatch,
			DateSelector,
			BatchDaysBackWithDayNumber,

			// The names the History UI (013) stores in HistorySetting.HistoryType
			TODAY = Last24Hr,
			LAST_WEEK = LastWeek,
			LAST_TWO_WEEKS = LastTwoWeeks,
			LAST_MONTH = LastMonth,
			CUSTOM = DateSelector,
			BATCH_CUSTOM = CurrentBatch,
			BATCH_CUSTOM_NO_SAVE = BatchDaysBackWithDayNumber,
        }

        /// <summary>
        /// Separator between location levels when the location key-value server plugin has major
        /// version 1.
        /// </summary>
        const string LOCATION_SLASH_SEPARATOR = "/";
        /// <summary>
        /// Separator between location levels for any other major version of that plugin.
        /// </summary>
        const string LOCATION_DOT_SEPARATOR = ".";

        #region History Members

        /// <summary>
        /// Raised on the respond thread once key values have been parsed from the cache, after any
        /// refresh.
        /// </summary>
        public event Action<object, HistoryEventArgs> OnHistoryKeyValues;
        /// <summary>
        /// Raised on the respond thread before key infos are checked and any refresh commands run.
        /// </summary>
        public event Action<object> OnHistoryKeyValuesLoading;

        /// <summary>
        /// Raised on the respond thread with the built graph, the latest batch and the request
        /// state and error data.
        /// </summary>
        public event Action<object, HistoryEventArgs> OnHistoryData;
        /// <summary>
        /// Raised on the respond thread before commands run, with an empty graph carrying only the
        /// requested range and key, and HasHistory false.
        /// </summary>
        public event Action<object, HistoryEventArgs> OnHistoryDataLoading;

        /// <summary>
        /// Loaded from the app database in the constructor; its ShowPen flag is passed on when
        /// history key values are parsed.
        /// </summary>
        public HistorySetting Settings { get; private set; }

        #endregion

        #region KeyInfo Members

        /// <summary>
        /// Raised with key infos read from the history key info table for the requested level and
        /// value types.
        /// </summary>
        public event Action<object, KeyInfoEventArgs> OnKeyInfo;
        /// <summary>
        /// Raised with the local key infos list built after the key-value commands have run.
        /// </summary>
        public event Action<object, LocalKeyInfoEventArgs> OnLocalKeyInfo;

        #endregion
        /// <summary>
        /// Sample count handed to GetHistoryCommand for the full history view.
        /// </summary>
        static readonly int SAMPLE_COUNT = 100;               //display of 100 points of data
        /// <summary>
        /// Smaller sample count handed to GetHistoryCommand for the dashboard request.
        /// </summary>
        static readonly int DASHBOARD_SAMPLE_COUNT = 20;      //display of 20 points of data

        public HistoryController()
		{
            // Settings are read from the app database, while every cache table used below lives in
            // the server database.
            Settings = new HistorySetting(CoreManager.Instance.AppDb.DbAccess);
            Settings.Initialize();
        }

        #region KeyInfo Members


        /// <summary>
        /// Empties only the key info cache; the saved history key infos table is left as it is.
        /// </summary>
        public void ClearAll()
        {
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<KeyInfosCacheTable>();
        }

		#endregion

		#region History Members

		/// <summary>
		/// Does the same as CancelGetHistoryRequests: both hand this controller to
		/// CancelPendingRequests, so either one stops whatever that call cancels for this
		/// controller, key-value and data requests alike.
		/// </summary>
		public void CancelGetHistoryKeyValuesRequest()
		{
			RequestExtension.CancelPendingRequests(this);
		}

		public void CancelGetHistoryRequests()
		{
			RequestExtension.CancelPendingRequests(this);
		}

		/// <summary>
		/// Same lookup as the private overload, with the full batch list discarded.
		/// </summary>
		public BatchesCacheTable GetCurrentBatch(string locationId)
		{
			List<BatchesCacheTable> allBatches;
			return GetCurrentBatch(locationId, out allBatches);
		}

		/// <summary>
		/// Finds the cached batches for a location, trimming the last level off the location id
		/// when no batch matches, and returns the one with the latest GenerationTime, or null when
		/// none is found. At most two count queries run. Example with dot separators: "a.b.c.d"
		/// unmatched becomes "a.b.c" and is queried; unmatched again it becomes "a.b" and the loop
		/// ends. "a.b" unmatched becomes "a", which has no separator, so the loop ends at once
		/// without counting "a". In both cases the final batch query uses the trimmed id, matched
		/// or not.
		/// </summary>
		BatchesCacheTable GetCurrentBatch(string locationId, out List<BatchesCacheTable> allBatches)
        {
            // maxRich = 1 lets the loop run twice: loop goes 1 to 0 after the first pass and to -1
            // after the second, which ends it.
            const int maxRich = 1;
            int loop = maxRich;
			string searchLocation = locationId;
            
            // The location id format follows the server plugin's major version, so the separator
            // is chosen before any trimming.
            var versionSvcs = CoreManager.Instance.VersionManager.GetServerPluginVersion(ServerPluginList.LOCATION_KV);
            string sepChar = string.Empty;
            if (versionSvcs.Major == 1) //Legacy
                sepChar = LOCATION_SLASH_SEPARATOR;
            else //New Web Services
                sepChar = LOCATION_DOT_SEPARATOR;

			while (true)
            {
				// Check if location_id exist in database
			    var searchSql = String.Format("SELECT COUNT(*) FROM \"{0}\" WHERE \"{1}\"=?",
				    typeof(BatchesCacheTable).Name,
				    MembersOf<BatchesCacheTable>.GetName(x => x.Location));
			    // Parameterised count of batch rows whose Location equals the id being tried.
			    int locationCount = CoreManager.Instance.ServerDb.DbAccess.GetScalar<int>(searchSql, new object[] { searchLocation });

                if (locationCount > 0)
                {
                    break;
                }
                else
                {
                    if (searchLocation.Contains(sepChar))
                    {
						// Drops the text from the last separator onward, e.g. "a/b/c" becomes
						// "a/b".
						searchLocation = searchLocation.Substring(0, searchLocation.LastIndexOf(sepChar));
						if (!searchLocation.Contains(sepChar))
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                loop -= 1;
                if (loop < 0)
                    break;
            }

            // Get a list of batches and get the latest batch
            string batchesSql = String.Format("SELECT * FROM \"{0}\" WHERE \"{1}\"=?",
                                             typeof(BatchesCacheTable).Name,
                                             MembersOf<BatchesCacheTable>.GetName(x => x.Location));
            // allBatches is filled whatever the loop outcome and is also used later to compute day
            // numbers for graph points.
            allBatches = CoreManager.Instance.ServerDb.DbAccess.Query<BatchesCacheTable>(batchesSql, searchLocation);

			BatchesCacheTable currentBatch = new BatchesCacheTable();
			// The latest batch is the one with the greatest GenerationTime; an empty or null list
			// gives null.
			currentBatch = allBatches != null && allBatches.Count > 0 ?
				allBatches.OrderBy(b => b.GenerationTime).LastOrDefault() : null;

			return currentBatch;
        }

		/// <summary>
		/// Queues a key-value load. The key-value controller's commands go in first, then the
		/// history key-value command, which clears its table before getting data from the server.
		/// The refresh flag travels in Extra; when it is false the action runs no commands and only
		/// re-reads the cache.
		/// </summary>
		public void GetHistoryKeyValues(bool refresh)
		{
			BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
			KeyValuesController controller = new KeyValuesController();
			controller.AddCommand(param);

            //always download fresh key value
                param.AddCommand(RefreshType.ClearAndGetFromServer,
                                 GetHistoryKeyValuesCommand.CommandName,
                                 new GetHistoryKeyValuesCommand());
            
			param.Extra = refresh;

			RequestExtension.BeginInvokeOnRequestThread(this, GetHistoryKeyValuesAction, CancelAction, param);
		}

        /// <summary>
        /// Loads every cached history key value row and looks for one matching the category, name
        /// and location of the request.
        /// </summary>
        bool HasHistoryKeyValue(HistoryDataParam dataParam)
        {
            var hkv = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<HistoryKeyValuesCacheTable>().
                FirstOrDefault(k => k.KeyInfoCategory == dataParam.KeyInfoCategory &&
                                                      k.KeyInfoName == dataParam.KeyInfoName &&
                                                      k.LocationId == dataParam.LocationId);
            return hkv != null;
        }

        /// <summary>
        /// Runs on the request thread. The loading event goes out first; then key infos are checked
        /// against the saved history keys. With refresh set, each command is executed and, right
        /// after the one named GetServerKeyInfoCommand.CommandName, the check is repeated so
        /// freshly loaded key infos are used. A cancelled command ends the method with no
        /// OnHistoryKeyValues event.
        /// </summary>
        void GetHistoryKeyValuesAction(BackgroundThreadRequestParam param)
		{
			this.BeginInvokeOnRespondThread(() =>
			{
                if (OnHistoryKeyValuesLoading != null)
                    OnHistoryKeyValuesLoading(this);
			});

            EnsureKeyInfosAvailable();
			bool refresh = (bool)param.Extra;

			if (refresh)
			{
				foreach (var c in param.Commands)
				{
					c.Value.Execute();
				    if (c.Key == GetServerKeyInfoCommand.CommandName)
                    {
                        EnsureKeyInfosAvailable();
                    }
					if (c.Value.Result.IsCancelled)
						return;
				}
			}

			// The shared loaded flag is set only after a refresh that finished without error.
			if (refresh && !param.HasError())
				KeyValuesController.IsKeyInfoLoaded = true;

			this.BeginInvokeOnRespondThread(() =>
			{
				var arg = new HistoryEventArgs(this);
				arg.State = param.GetState();
				arg.ErrData = param.GetErrorData();
                // Key values are parsed from the cache even when commands failed; State and
                // ErrData tell the listener how the refresh went.
                arg.HistoryKeyValues = HistoryKeyValuesData.ParseFromDB(Settings.ShowPen);

                if (OnHistoryKeyValues != null)
					OnHistoryKeyValues(this, arg);
			});
		}

		/// <summary>
		/// Shared cancel callback for every queued request here; it cancels the commands held by
		/// the param.
		/// </summary>
		void CancelAction(BackgroundThreadRequestParam param)
		{
			param.CancelCommands();
		}

	    /// <summary>
	    /// Returns false with no change when the key info cache is empty. Otherwise, when none of
	    /// the saved history keys matches any cached key info Id (an empty history key table also
	    /// counts), the table is cleared and refilled with the defaults from HistoryDatabase, and
	    /// true is returned. At least one match leaves the table untouched and returns false.
	    /// </summary>
	    bool EnsureKeyInfosAvailable()
		{
			var kis = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<KeyInfosCacheTable>();
			if (kis == null || kis.Count == 0)
			{
			    return false;
			}

            var hkis = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<HistoryKeyInfosTable>();
            bool allHkiNotFound = hkis.Count(lki => kis.Count(i => i.Id == lki.Key) > 0) == 0;
			if (allHkiNotFound)
			{
                // Remove history key
				CoreManager.Instance.ServerDb.DbAccess.ClearTable<HistoryKeyInfosTable>();
                CoreManager.Instance.ServerDb.DbAccess.SaveItems(HistoryDatabase.GetDefaultKeyInfos(), true);
			}

		    return allHkiNotFound;
		}

		/// <summary>
		/// Same flow as GetHistoryData, but with DASHBOARD_SAMPLE_COUNT (20) instead of
		/// SAMPLE_COUNT (100).
		/// </summary>
		public void GetHistoryDashboardData(bool refresh, HistoryDataParam dataParam)
        {
            bool hasHistoryKeyValue = HasHistoryKeyValue(dataParam);
            BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
            KeyValuesController controller = new KeyValuesController();
            controller.AddCommand(param);

            // Key values for this key and location are fetched from the server only when none are
            // cached, since they supply the y-axis minimum and maximum of the graph.
            if (!hasHistoryKeyValue)
                param.AddCommand(RefreshType.ClearAndGetFromServer, GetHistoryByKeyValueCommand.CommandName, new GetHistoryByKeyValueCommand(dataParam));
            param.AddCommand(RefreshType.ClearAndGetFromServer, GetHistoryCommand.CommandName, new GetHistoryCommand(dataParam, DASHBOARD_SAMPLE_COUNT));

            param.Extra = refresh;
            // The data param rides in Extra2 so the action can rebuild the range and key for its
            // events.
            param.Extra2 = dataParam;

            RequestExtension.BeginInvokeOnRequestThread(this, GetHistoryDataAction, CancelAction, param);
        }

		/// <summary>
		/// Queues a history data load for one key at one location. The action always rebuilds the
		/// graph from the cache; with refresh false no server commands run.
		/// </summary>
		public void GetHistoryData(bool refresh, HistoryDataParam dataParam)
        {
            bool hasHistoryKeyValue = HasHistoryKeyValue(dataParam);
            BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
            KeyValuesController controller = new KeyValuesController();
            controller.AddCommand(param);

            if (!hasHistoryKeyValue)
                param.AddCommand(RefreshType.ClearAndGetFromServer, GetHistoryByKeyValueCommand.CommandName, new GetHistoryByKeyValueCommand(dataParam));
            param.AddCommand(RefreshType.ClearAndGetFromServer, GetHistoryCommand.CommandName, new GetHistoryCommand(dataParam, SAMPLE_COUNT));

            param.Extra = refresh;
            param.Extra2 = dataParam;

            RequestExtension.BeginInvokeOnRequestThread(this, GetHistoryDataAction, CancelAction, param);
        }

		/// <summary>
		/// Runs on the request thread. The loading event comes first; then, with refresh set, each
		/// command is executed in the order param.Commands yields them, and a cancelled command
		/// ends the method with no OnHistoryData event. The batch lookup and graph building run
		/// even when refresh is false or a command failed.
		/// </summary>
		void GetHistoryDataAction(BackgroundThreadRequestParam param)
		{
            bool refresh = (bool)param.Extra;
            HistoryDataParam dataParam = param.Extra2 as HistoryDataParam;
            D.LogD("History Plugin - Get Data");
            D.LogD(string.Format("{0} : {1} : {2}", dataParam.LocationId, dataParam.KeyInfoCategory, dataParam.KeyInfoName));
            
            this.BeginInvokeOnRespondThread(() =>
			{
			    // Placeholder graph with only the requested range and key, so a listener can show
			    // the period while data loads.
			    var empty = new GraphData
			    {
			        FromDateTime = dataParam.HistoryStart,
			        HistoryMode = dataParam.HistoryMode,
			        ToDateTime = dataParam.HistoryEnd,
				    LocationId = dataParam.LocationId,
			    	KeyInfoCategory = dataParam.KeyInfoCategory,
				    KeyInfoName = dataParam.KeyInfoName
			    };

				var arg = new HistoryEventArgs(this)
				{
					HistoryMode = dataParam.HistoryMode,
					GraphData = empty,
                    HasHistory = false
				};
                D.LogD("History Plugin - OnHistoryDataLoading");
                D.LogD(string.Format("{0} : {1} : {2}", dataParam.LocationId, dataParam.KeyInfoCategory, dataParam.KeyInfoName));

                if (OnHistoryDataLoading != null)
					OnHistoryDataLoading(this, arg);
			});

            List<BatchesCacheTable> allBatches;
            BatchesCacheTable currentBatch;
            GraphData graphData;

            // Execute commands
            if (refresh)
			{
				foreach (var c in param.Commands)
				{
					c.Value.Execute();
					if (c.Value.Result.IsCancelled)
						return;
				}

                // The shared loaded flag is set only when all commands finished without error.
                if (!param.HasError())
                    KeyValuesController.IsKeyInfoLoaded = true;

			}

            currentBatch = GetCurrentBatch(dataParam.LocationId, out allBatches);
            graphData = GenerateGraphData(dataParam, allBatches);

            // HasHistory is true only when a series was added, which needs at least one cached
            // history row and Batch or Date mode.
            var historyArg = new HistoryEventArgs(this)
            {
                State = param.GetState(),
                ErrData = param.GetErrorData(),
                HistoryMode = dataParam.HistoryMode,
                GraphData = graphData,
                LatestBatch = currentBatch,
                HasHistory = graphData.Series.Count > 0
            };
            D.LogD("History Plugin - OnHistoryData complete");
            this.BeginInvokeOnRespondThread(() =>
			{
                if (OnHistoryData != null)
                    OnHistoryData(this, historyArg);
			});
		}

        /// <summary>
        /// Builds the graph from cache tables. Every row of the history cache table becomes a
        /// point, with no filter by key or location, so the table's contents at this moment decide
        /// the series. Colour, line type, precision and unit come from the first row, with defaults
        /// ("DirectLine", -1, empty unit) when there are none. The display name falls back to the
        /// key name when no key info matches.
        /// </summary>
        GraphData GenerateGraphData(HistoryDataParam dataParam, IEnumerable<BatchesCacheTable> allBatches)
        {
            D.LogD("Loading History Data from DB");
            
            KeyInfosCacheTable keyInfo =
                    CoreManager.Instance.ServerDb.DbAccess.GetAllItems<KeyInfosCacheTable>().
                    FirstOrDefault(k => k.Category == dataParam.KeyInfoCategory && k.Name == dataParam.KeyInfoName);

            List<HistoryCacheTable> allHistory =
                    CoreManager.Instance.ServerDb.DbAccess.GetAllItems<HistoryCacheTable>();

            HistoryKeyValuesCacheTable hkv =
                CoreManager.Instance.ServerDb.DbAccess.GetAllItems<HistoryKeyValuesCacheTable>().
                    FirstOrDefault(k => k.KeyInfoCategory == dataParam.KeyInfoCategory &&
                                                          k.KeyInfoName == dataParam.KeyInfoName &&
                                                          k.LocationId == dataParam.LocationId);

            // xs and ys come from the same list in the same order, so index j pairs a row's
            // timestamp with its value.
            DateTime[] xs = allHistory.Select(h => h.TimeStamp).ToArray();
            double[] ys = allHistory.Select(h => Convert.ToDouble(h.Value)).ToArray();
            var firstHistory = allHistory.FirstOrDefault();
            string graphColor = firstHistory != null ? firstHistory.Color : null;
            string graphLineType = firstHistory != null ? firstHistory.LineType : "DirectLine";
            int graphPrecision = firstHistory != null ? firstHistory.Precision : -1;
            string graphUnit = firstHistory != null ? firstHistory.Unit : string.Empty;
            string displayName = keyInfo != null ? keyInfo.DisplayName : dataParam.KeyInfoName;
            int xsCount = xs.Count();
            double yMin = hkv != null ? hkv.Min : 0;
            double yMax = hkv != null ? hkv.Max : 1;

            D.Assert(xsCount == ys.Count());

            if (keyInfo == null)
            {
                D.LogW("GenerateGraphData: Key Info for category:" + dataParam.KeyInfoCategory + " name:" + dataParam.KeyInfoName + " not found");
            }

		    var graphData = new GraphData
		    {
		        HistoryMode = dataParam.HistoryMode,
		        FromDateTime = dataParam.HistoryStart,
                ToDateTime = dataParam.HistoryEnd,
                LocationId = dataParam.LocationId,
		        KeyInfoCategory = dataParam.KeyInfoCategory,
                KeyInfoName = dataParam.KeyInfoName,
                KeyInfoDisplayName = displayName,
		        KeyInfoUnit = graphUnit,
                Color = graphColor,
                Precision = graphPrecision,       
            };

		    // Y-axis limits and HasMinMax are set only when history key values exist; otherwise
		    // GraphData keeps its own defaults.
		    if (hkv != null)
		    {
		        graphData.HasMinMax = hkv.HasMinMax;
                graphData.YaxisMinimum = yMin;
                graphData.YaxisMaximum = yMax;
		    }

		    // With no history rows the graph keeps an empty Series list, which makes HasHistory
		    // false in the event.
		    if (xsCount > 0)
            {
                switch (dataParam.HistoryMode)
                {
                    // Batch and Date modes build the same point list; each point also gets its
                    // batch day number.
                    case HistoryMode.Batch:
                    case HistoryMode.Date:
                        GraphSeries series = new GraphSeries();
                        for (int j = 0; j < xsCount; j++)
                        {
		                    var dataCoordinate = new GraphSeriesDateTime(xs[j], ys[j]);
		                    dataCoordinate.DayNumber = this.GetHistoryDayNumber(allBatches, xs[j]);
                            series.SeriesData.Add(dataCoordinate);
                            // A step line repeats each value at the next timestamp so the line
                            // runs flat and then jumps. Example: (t0,5),(t1,8) becomes
                            // (t0,5),(t1,5),(t1,8). The last point gets no extra copy.
                            if (j != xsCount - 1 && graphLineType == "StepLine")
                            {
                                // Add a second point for step-line
                                dataCoordinate = new GraphSeriesDateTime(xs[j + 1], ys[j]);
                                dataCoordinate.DayNumber = this.GetHistoryDayNumber(allBatches, xs[j + 1]);
                                series.SeriesData.Add(dataCoordinate);
                            }
                        }
                        graphData.Series.Add(series);
                        break;
                    // Any other mode adds no series.
                    default:
                        D.Assert(false); //not supported yet
                        break;
                }
            }

            D.LogD("Loaded History Data from DB");
            keyInfo = null;
            allHistory = null;
            hkv = null;
            return graphData;
        }

        // Convert a timestamp into batch day number
        Nullable<int> GetHistoryDayNumber(IEnumerable<BatchesCacheTable> allBatches, DateTime timestamp)
        {
            Nullable<int> dayNumber = null;
            if (allBatches != null && allBatches.Count() > 0)
            {
                var batch = allBatches.OrderBy(b => b.GenerationTime).LastOrDefault(b => b.GenerationTime < timestamp);
                if (batch != null)
                {
                    // A running batch counts back from today: DayNo 10 and a timestamp three days
                    // before today give 7.
                    if (batch.FinishTime == DateTime.MinValue) //has not finished yet
                    {
                        dayNumber = batch.DayNo - (DateTime.Today.Subtract(timestamp.Date)).Days;
                    }
                    else
                    {
                        // The timestamp's date is compared with the full finish time. Before it,
                        // the day number counts back from the finish date: DayNo 40 with the
                        // finish date five days after the timestamp's date gives 35. From the
                        // finish time on, the final DayNo is kept.
                        if (timestamp.Date < batch.FinishTime)
                        {
                            dayNumber = batch.DayNo - (batch.FinishTime.Date.Subtract(timestamp.Date)).Days;
                        }
                        else
                        {
                            dayNumber = batch.DayNo;
                        }
                    }
                }
            }
            return dayNumber;
        }

        #endregion

        #region Key Info Members

        /// <summary>
        /// Saves the key as a new history key info row and returns what the database insert
        /// returns.
        /// </summary>
        public int AddLocalKeyInfo(string key)
        {
            HistoryKeyInfosTable item = new HistoryKeyInfosTable(key);

            return CoreManager.Instance.ServerDb.DbAccess.Insert(item);
        }

        /// <summary>
        /// Deletes every history key info row whose Key equals the given key; an unknown key leaves
        /// the table unchanged.
        /// </summary>
        public void RemoveLocalKeyInfo(string key)
        {
			var whereClause = new WhereCondition();
			whereClause.AddWhere(MembersOf<HistoryKeyInfosTable>.GetName(x => x.Key), WhereCondition.TypeExpression.EQUALTO, key);
			CoreManager.Instance.ServerDb.DbAccess.Delete<HistoryKeyInfosTable>(whereClause);
        }

        public void RemoveAllLocalKeyInfo()
        {
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<HistoryKeyInfosTable>();
        }

        /// <summary>
        /// Builds the key info list on the request thread from the history key info table and
        /// raises OnKeyInfo on the respond thread. It has no cancel callback.
        /// </summary>
        public void GetAllKeyInfo(KeyInfoLevel level, string[] valueTypes)
        {
            RequestExtension.BeginInvokeOnRequestThread(this, () =>
            {
                var arg = new KeyInfoEventArgs(this);
                arg.KeyInfoData = KeyInfoData.ParseFromDb(typeof(HistoryKeyInfosTable).Name, level, valueTypes);
                this.BeginInvokeOnRespondThread(() =>
                {
                    if (OnKeyInfo != null)
                        OnKeyInfo(this, arg);
                });
            });
        }

        /// <summary>
        /// Queues only the key-value controller's commands; unlike the other loads, there is no
        /// refresh flag, so the action always runs them.
        /// </summary>
        public void GetLocalKeyInfo()
        {
            BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
            KeyValuesController controller = new KeyValuesController();
            controller.AddCommand(param);

            RequestExtension.BeginInvokeOnRequestThread(this, GetLocalKeyInfoAction, CancelAction, param);
        }

        /// <summary>
        /// Runs the commands, stops silently on cancellation, then reads the local key info view
        /// over the history key info table. The list is built on the request thread and only the
        /// event is raised on the respond thread.
        /// </summary>
        void GetLocalKeyInfoAction(BackgroundThreadRequestParam param)
        {
            // Execute commands
            foreach (var c in param.Commands)
            {
                c.Value.Execute();
                if (c.Value.Result.IsCancelled)
                    return;
            }

            if (!param.HasError())
                KeyValuesController.IsKeyInfoLoaded = true;

            // Notify
            var arg = new LocalKeyInfoEventArgs(this);

            // KeyInfo item list
            var list = new List<KeyInfoItem>();
            // Each view row is copied field by field into a KeyInfoItem for the event.
            var items = CoreManager.Instance.ServerDb.DbAccess.GetView<LocalKeyInfosView>(typeof(HistoryKeyInfosTable).Name);
            foreach (var item in items)
            {
                var kii = new KeyInfoItem();
                kii.Id = item.Id;
                kii.Name = item.Name;
                kii.Category = item.Category;
                kii.DisplayName = item.DisplayName;
                kii.DisplayGroup = item.DisplayGroup;
                kii.DisplayCategory = item.DisplayCategory;
                kii.KeyValueType = item.KeyValueType;
                kii.Advanced = item.Advanced;
                list.Add(kii);
            }
            arg.KeyInfos = list;

            this.BeginInvokeOnRespondThread(() =>
            {
                if (OnLocalKeyInfo != null)
                    OnLocalKeyInfo(this, arg);
            });
        }

        #endregion

        #region Others

        /// <summary>
        /// Turns a saved setting into a mode and range. Unset custom dates are first written back
        /// into the passed setting as today's start and today plus one day minus one second. Batch
        /// mode with CurrentBatch and no day number falls back to Date mode and LastMonth. In batch
        /// mode, Last24Hr switches the output mode to Date, and LastMonth and DateSelector fall to
        /// the default. In date mode, CurrentBatch and BatchDaysBackWithDayNumber fall to the
        /// default, which sets mode Batch and both dates to DateTime.MinValue.
        /// </summary>
        public static void GetHistoryRangeParams(HistorySetting historySetting,
                                                 int? batchCurrentDayNumber,
                                                 out HistoryMode historyMode,
                                                 out DateTime fromDateTime,
                                                 out DateTime toDateTime)
        {
            if (historySetting.DateCustomFrom == DateTime.MinValue)
            {
                historySetting.DateCustomFrom = DateTime.Today;
            }
            if (historySetting.DateCustomTo == DateTime.MinValue)
                historySetting.DateCustomTo = DateTime.Today.AddDays(1).AddSeconds(-1);

            // get range type / history mode settings
            historyMode = (HistoryMode)historySetting.HistoryMode;
		    var rangeType = (RangeType)historySetting.HistoryType;

			// To handle the case when history mode is batch and there is no current batch
			if (!batchCurrentDayNumber.HasValue && historyMode == HistoryMode.Batch && rangeType == RangeType.CurrentBatch)
			{
				// When no current batch is available, history mode shall go into Date instead and range type will be set to last month
				historyMode = HistoryMode.Date;
				rangeType = RangeType.LastMonth;
			}

            if (historyMode == HistoryMode.Batch)
            {
                switch (rangeType)
                {
                    case RangeType.Last24Hr:
                        // The end is rounded up to the hour and the start is 24 hours earlier;
                        // this case also changes the mode to Date.
                        toDateTime = DateTimeHelper.RoundHourUp(DateTime.Now);
                        fromDateTime = toDateTime.AddHours(-24);
                        historyMode = HistoryMode.Date;
                        break;
                    case RangeType.LastWeek:
                        // Ranges end at tomorrow's midnight, so today is included in full;
                        // LastWeek then starts seven days before that.
                        toDateTime = DateTime.Today.AddDays(1);
                        fromDateTime = toDateTime.AddDays(-7);
                        break;
                    case RangeType.LastTwoWeeks:
                        toDateTime = DateTime.Today.AddDays(1);
                        fromDateTime = toDateTime.AddDays(-14);
                        break;
                    case RangeType.CurrentBatch:
                        toDateTime = DateTime.Today.AddDays(1);
                        if (batchCurrentDayNumber > 0)
                        {
                            // Day number 5 gives tomorrow minus 6 days, that is today minus 5, so
                            // six calendar days are covered; day 0 or below starts today.
                            fromDateTime = toDateTime.AddDays(-batchCurrentDayNumber.GetValueOrDefault() - 1);
                        }
                        else
                        {
                            fromDateTime = DateTime.Today;
						} 
                        toDateTime = toDateTime.MaxTimeValue();
                        break;
                    case RangeType.BatchDaysBackWithDayNumber:
                        int daysBack = 0;
                        // When the selected day number is ahead of the current one, the range ends
                        // tomorrow. Otherwise it ends the selected day's distance back: current 20
                        // and selected 15 give daysBack -5. A null day number fails the comparison
                        // and counts as 0 in the subtraction.
                        if (batchCurrentDayNumber < historySetting.BatchDayNumber)
                        {
                            daysBack = 1;
                        }
                        else
                        {
                            daysBack = historySetting.BatchDayNumber - batchCurrentDayNumber.GetValueOrDefault();
                        }
                        toDateTime = DateTime.Today.AddDays(daysBack).MaxTimeValue();
                        // The start lies BatchDaysBack days before daysBack: with daysBack -5 and
                        // BatchDaysBack 3, the range starts today minus 8.
                        int daysToSubtractToDate = daysBack - historySetting.BatchDaysBack;
                        fromDateTime = DateTime.Today.AddDays(daysToSubtractToDate);
                        break;
                    default:
                        D.Assert(false);//not supported yet
                        historyMode = HistoryMode.Batch;
                        fromDateTime = DateTime.MinValue;
                        toDateTime = DateTime.MinValue;
                        break;
                }
            }
            else
            {
                D.Assert(historyMode == HistoryMode.Date);
                switch (rangeType)
                {
                    case RangeType.Last24Hr:
                        toDateTime = DateTimeHelper.RoundHourUp(DateTime.Now);
                        fromDateTime = toDateTime.AddHours(-24);
                        break;
                    case RangeType.LastWeek:
                        toDateTime = DateTime.Today.AddDays(1);
                        fromDateTime = toDateTime.AddDays(-7);
                        break;
                    case RangeType.LastTwoWeeks:
                        toDateTime = DateTime.Today.AddDays(1);
                        fromDateTime = toDateTime.AddDays(-14);
                        break;
                    case RangeType.LastMonth:
                        toDateTime = DateTime.Today.AddDays(1);
                        // Last month is one calendar month back from tomorrow's midnight, so its
                        // length follows the month.
                        fromDateTime = toDateTime.AddMonths(-1);
                        break;
                    case RangeType.DateSelector:
                        // The custom dates were already given defaults at the top of the method,
                        // so they are never DateTime.MinValue here.
                        fromDateTime = historySetting.DateCustomFrom;
                        toDateTime = historySetting.DateCustomTo;
                        break;
                    default:
                        D.Assert(false);//not supported yet
                        historyMode = HistoryMode.Batch;
                        fromDateTime = DateTime.MinValue;
                        toDateTime = DateTime.MinValue;
                        break;
                }
            }
        }

		// To convert from date mode LastX into batch mode LastXWithDayNumber
		public static void ParseBatchMode(HistorySetting historySetting, int currentBatchDayNumber, out RangeType batchRangeType, out int batchDaysBack, out int batchDayNumber)
		{
			batchRangeType = RangeType.Last24Hr;
			batchDaysBack = 0;
			batchDayNumber = 0;
			var rangeType = (RangeType)historySetting.HistoryType;

			switch (rangeType)
			{
				case RangeType.Last24Hr:
					batchRangeType = RangeType.Last24Hr;
					batchDaysBack = 1;
					batchDayNumber = currentBatchDayNumber + 1;
					break;
				case RangeType.LastWeek:
					batchRangeType = RangeType.LastWeek;
					batchDaysBack = 7;
					batchDayNumber = currentBatchDayNumber + 1;
					break;
				case RangeType.LastTwoWeeks:
					batchRangeType = RangeType.LastTwoWeeks;
					batchDaysBack = 14;
					batchDayNumber = currentBatchDayNumber + 1;
					break;
				case RangeType.LastMonth:
					batchRangeType = RangeType.BatchDaysBackWithDayNumber;
					batchDaysBack = 30;
					batchDayNumber = currentBatchDayNumber + 1;
					break;
				case RangeType.DateSelector:
					batchRangeType = RangeType.BatchDaysBackWithDayNumber;
					batchDaysBack = historySetting.BatchDaysBack > 0 ? historySetting.BatchDaysBack : 1;
					batchDayNumber = historySetting.BatchDayNumber;
					break;
				case RangeType.CurrentBatch:
					batchRangeType = RangeType.CurrentBatch;
					// The current batch spans its whole length, so days back and day number are
					// both current plus one.
					batchDaysBack = currentBatchDayNumber + 1;
					batchDayNumber = currentBatchDayNumber + 1;
					break;
				case RangeType.BatchDaysBackWithDayNumber:
					batchRangeType = RangeType.BatchDaysBackWithDayNumber;
					batchDaysBack = historySetting.BatchDaysBack > 0 ? historySetting.BatchDaysBack : 1;
					batchDayNumber = historySetting.BatchDayNumber;
					break;
				default:
					D.Assert(false); //not supported
					break;
			}
		}

		// To convert date mode CurrentBatch into date mode DateSelector
		public static void ParseDateMode(HistorySetting historySetting, int batchCurrentDayNumber, out RangeType dateRangeType, out DateTime dateFromDate, out DateTime dateToDate)
		{
            //default
			dateRangeType = RangeType.Last24Hr;
			dateFromDate = DateTime.MinValue;
			dateToDate = DateTime.MinValue;
			var rangeType = (RangeType)historySetting.HistoryType;

			switch (rangeType)
			{
				case RangeType.Last24Hr:
					dateRangeType = RangeType.Last24Hr;
					dateToDate = DateTimeHelper.RoundHourUp(DateTime.Now);
					dateFromDate = dateToDate.AddHours(-24);
					break;
				case RangeType.LastWeek:
					dateRangeType = RangeType.LastWeek;
					dateToDate = DateTime.Today.AddDays(1);
					dateFromDate = dateToDate.AddDays(-7);
					break;
				case RangeType.LastTwoWeeks:
					dateRangeType = RangeType.LastTwoWeeks;
					dateToDate = DateTime.Today.AddDays(1);
					dateFromDate = dateToDate.AddDays(-14);
					break;
				case RangeType.LastMonth:
					dateRangeType = RangeType.LastMonth;
					dateToDate = DateTime.Today.AddDays(1);
					dateFromDate = dateToDate.AddMonths(-1);
					break;
				case RangeType.DateSelector:
					dateRangeType = RangeType.DateSelector;
					dateFromDate = historySetting.DateCustomFrom;
					dateToDate = historySetting.DateCustomTo;
					break;
				case RangeType.CurrentBatch:
					dateRangeType = RangeType.DateSelector;
					dateToDate = DateTime.Today.MaxTimeValue();
					if (batchCurrentDayNumber > 0)
					{
						// Day number 5 gives a start of today minus 5 and an end at today's
						// MaxTimeValue.
						dateFromDate = DateTime.Today.AddDays(-batchCurrentDayNumber);
					}
					else
					{
						dateFromDate = DateTime.Today;
					}
					break;
				case RangeType.BatchDaysBackWithDayNumber:
					dateRangeType = RangeType.DateSelector;
					// Unlike GetHistoryRangeParams, daysBack is not limited to 1 when the selected
					// day is ahead: current 20 and selected 25 give 5, so the range ends five days
					// from today.
					int daysBack = -batchCurrentDayNumber + historySetting.BatchDayNumber;
					dateToDate = DateTime.Today.AddDays(daysBack).MaxTimeValue();
					// Current 20, selected 15 and BatchDaysBack 3 give daysBack -5, an end at
					// today minus 5 and a start at today minus 8.
					int daysToSubtractToDate = daysBack - historySetting.BatchDaysBack;
					dateFromDate = DateTime.Today.AddDays(daysToSubtractToDate);
					break;
				default:
					D.Assert(false); //not supported
					break;
			}
		}

        /// <summary>
        /// Fixed lower limit for the days-back choice.
        /// </summary>
        public static int GetMinDaysBack()
        {
            return 1;
        }

        /// <summary>
        /// Fixed upper limit; both arguments are ignored.
        /// </summary>
        public static int GetMaxDaysBack(BatchesCacheTable currentBatch, int selectedDayNumber)
        {
            return 999;
        }

        /// <summary>
        /// Day number of the oldest selectable day. Whole elapsed days since the batch was
        /// generated are taken off DayNo: DayNo 30 generated 10.6 days ago gives 30 minus 10, that
        /// is 20. With no batch the result is 0.
        /// </summary>
        public static int GetMinDayNumber(BatchesCacheTable currentBatch)
        {
            if (currentBatch != null)
            { 
                double daysFromToday = (DateTime.Now - currentBatch.GenerationTime).TotalDays;
                return currentBatch.DayNo - (int)daysFromToday;
            }
            else
                return 0;
        }

        /// <summary>
        /// One past the current batch day, or 999 when there is no batch.
        /// </summary>
        public static int GetMaxDayNumber(BatchesCacheTable currentBatch)
        {
            if (currentBatch != null)
                return currentBatch.DayNo + 1;
            else
                return 999;
        }

        /// <summary>
        /// Five years back from today, whatever the batch.
        /// </summary>
        public static DateTime GetMinDate(BatchesCacheTable currentBatch)
        {
            return DateTime.Today.AddYears(-5);
        }

        public static DateTime GetMaxDate(BatchesCacheTable currentBatch)
        {
            // Tomorrow's midnight, the same end point the date ranges above use.
            return DateTime.Today.AddDays(1);
        }

        #endregion
    }
}
