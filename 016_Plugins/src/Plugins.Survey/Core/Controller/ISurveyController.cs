using System;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;

namespace VELSANIA.Plugins.Survey.Core.Controller
{
    public interface ISurveyController : IKeyInfoController
    {
        event Action<object, SurveyEventArgs> OnSurveyData;
        event Action<object> OnSurveyDataLoading;

        void GetData(bool forceRefresh);

        void StartDataPoll();

        void StopDataPoll();

        void CancelRequests();
    }
}
