/*
 * Contract for the broiler detail controller: listeners subscribe to the loading and data events,
 * start or stop polling, fetch once, cancel requests, and read the last update time.
 */
using System;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;

namespace VELSANIA.Plugins.Broiler.Core.Controller.BroilerDetail
{
    public interface IBroilerDetailController
    {
        event Action<object, BroilerEventArgs> OnBroilerData;
        event Action<object> OnBroilerDataLoading;

        BroilerSetting Settings { get; }

        void ClearAll();

        void StartDataPoll();

        void StopDataPoll();

        void GetData(bool refresh);

        void CancelRequests();

        DateTimeOffset GetLastUpdatedTimestamp();

    }
}
