/*
 * Answers the info requests from mock data. Plugins, units, locations and several other lists come
 * from mock data providers, whose JSON, result state and status code go to RequestMock. The
 * remaining requests build their reply here from local values. Each method returns whatever
 * RequestMock returns, passing the caller's state and completion handler through unchanged.
 */
using System;
using VELSANIA.Core.Main;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Core.DataProvider.Entity
{
    public class MockInfosEntity : InfosEntity
    {
        #region Attributes
        #endregion

        #region Properties
        #endregion

        #region Constructors

        public MockInfosEntity() : base()
        {
        }
        
        #endregion

        #region Methods
        
        public override object Plugins(object userState, OnRequestCompleted completedHandler)
        {
            var provider = new MockCorePluginsDataProvider();
            return base.RequestMock(provider.GetData(), provider.ResultState, provider.StatusCode, userState, completedHandler);
        }

        public override object Units(object userState, OnRequestCompleted completedHandler)
        {
            var provider = new MockCoreUnitsDataProvider();
            return base.RequestMock(provider.GetData(), provider.ResultState, provider.StatusCode, userState, completedHandler);
        }

        public override object CurrentUserProfile(object userState, OnRequestCompleted completedHandler)
        {
            var provider = new MockCoreCurrentUserProfilesDataProvider();
            return base.RequestMock(provider.GetData(), provider.ResultState, provider.StatusCode, userState, completedHandler);
        }

        public override object SetCurrentUserProfile(string data, object userState, OnRequestCompleted completedHandler)
        {
            // The submitted profile text is handed straight back to RequestMock as the reply data.
            return base.RequestMock(data, false, userState, completedHandler);
        }

        public override object Cultures(object userState, OnRequestCompleted completedHandler)
        {
            var provider = new MockCoreCulturesDataProvider();
            return base.RequestMock(provider.GetData(), provider.ResultState, provider.StatusCode, userState, completedHandler);
        }

        public override object ServerTime(object userState, OnRequestCompleted completedHandler)
        {
            // Server time is this device's current UTC time as a DateTimeOffset tick count, in
            // 100-nanosecond units, written as a decimal string.
            return base.RequestMock(DateTimeOffset.UtcNow.Ticks.ToString(), false, userState, completedHandler);
        }

        public override object ServerTimeZone(object userState, OnRequestCompleted completedHandler)
        {
            var data = new JObject();
            // The offset is the local zone's standard offset, ignoring daylight saving, written as
            // TimeSpan text such as 01:00:00 or -05:00:00. It is sent along with the zone's
            // standard name.
            data.Add("offset", TimeZoneInfo.Local.BaseUtcOffset.ToString());
            data.Add("standardname", TimeZoneInfo.Local.StandardName);

            return base.RequestMock(data.ToString(), false, userState, completedHandler);
        }

        public override object Locations(object userState, OnRequestCompleted completedHandler)
        {
            var provider = new MockCoreLocationsDataProvider();
            return base.RequestMock(provider.GetData(), provider.ResultState, provider.StatusCode, userState, completedHandler);
        }

        public override object Users(object userState, OnRequestCompleted completedHandler)
        {
            var user = new JObject();
            // The user list always holds one entry: the saved user name from the app settings,
            // with type Admin.
            user.Add("username", CoreManager.Instance.AppSettings.SavedUser);
            user.Add("usertype", "Admin");

            var users = new JArray();
            users.Add(user);

            var data = new JObject();
            data.Add("items", users);

            return base.RequestMock(data.ToString(), false, userState, completedHandler);
        }

        public override object Applications(object userState, OnRequestCompleted completedHandler)
        {
            var provider = new MockCoreApplicationsDataProvider();
            return base.RequestMock(provider.GetData(), provider.ResultState, provider.StatusCode, userState, completedHandler);
        }
        
        #endregion
    }
}
