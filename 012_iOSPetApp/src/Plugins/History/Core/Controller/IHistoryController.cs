/*
 * Contract for the history controller, which extends key-info handling with requests for history
 * key values and history data. Each request has a loading event and a result event that delivers
 * HistoryEventArgs. Callers can cancel pending requests and clear everything. Settings exposes the
 * persisted HistorySetting.
 */
using System;
using VELSANIA.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.History.Core.Model;

namespace VELSANIA.Plugins.History.Core.Controller
{
    public interface IHistoryController : IKeyInfoController
    {
        event Action<object, HistoryEventArgs> OnHistoryKeyValues;
        /// <summary>
        /// Unlike the data loading event, the key-values loading event passes only the sender and
        /// no arguments.
        /// </summary>
        event Action<object> OnHistoryKeyValuesLoading;

        event Action<object, HistoryEventArgs> OnHistoryData;
        event Action<object, HistoryEventArgs> OnHistoryDataLoading;

        HistorySetting Settings
        {
            get;
        }

        BatchesCacheTable GetCurrentBatch(string locationId);

        void GetHistoryKeyValues(bool refresh);

        void GetHistoryData(bool refresh, HistoryDataParam dataParam);

        void CancelGetHistoryKeyValuesRequest();

        void CancelGetHistoryRequests();

        void ClearAll();
    }
}
