/*
 * Serves location key-value requests from mock providers instead of the network. Each read
 * override builds a provider from its arguments and passes its GetData output, ResultState and
 * StatusCode to RequestMock. C# evaluates these arguments left to right, so GetData runs first,
 * and any failure state it sets is the one that gets reported. The write and delete overrides use
 * no provider and echo the given data back with OK and Accepted.
 */
using System;
using System.Net;
using Common.Data;
using VELSANIA.Core.DataProvider.Entity;

namespace VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity
{
	public class MockLocationsKvEntity : LocationsKvEntity
	{
		public MockLocationsKvEntity()
			: base()
		{
		}

		public override object KeyInfos(string[] categories, string[] names, object userState, OnRequestCompleted completedHandler)
		{
			MockCommonLocationKeyInfosDataProvider infosProvider = new MockCommonLocationKeyInfosDataProvider(categories, names);
			return RequestMock(infosProvider.GetData(), infosProvider.ResultState, infosProvider.StatusCode, userState, completedHandler);
		}

		public override object GetKeyvalues(object userState, OnRequestCompleted completedHandler)
		{
			// This overload passes null for all three filters, while the overload below forwards
			// the caller's arrays.
			MockCommonLocationKeyValuesDataProvider valuesMockProvider = new MockCommonLocationKeyValuesDataProvider(null, null, null);
			return RequestMock(valuesMockProvider.GetData(), valuesMockProvider.ResultState, valuesMockProvider.StatusCode, userState, completedHandler);
		}

		public override object GetKeyvalues(string[] categories, string[] names, string[] locations, object userState, OnRequestCompleted completedHandler)
		{
			MockCommonLocationKeyValuesDataProvider valuesMockProvider = new MockCommonLocationKeyValuesDataProvider(categories, names, locations);
			return RequestMock(valuesMockProvider.GetData(), valuesMockProvider.ResultState, valuesMockProvider.StatusCode, userState, completedHandler);
		}

		/// <summary>
		/// When no template matches the name, the history provider returns its error JSON with
		/// LOADED_FAILED, and that result is passed on here as it is.
		/// </summary>
		public override object GetKeyValueHistory(string guid, string category, string name, string location, DateTime start, DateTime end, int samples, object userState, OnRequestCompleted completedHandler)
		{
			MockCommonLocationKeyValuesHistoryDataProvider mockProvider = new MockCommonLocationKeyValuesHistoryDataProvider(category, name, location, start, end, samples);
			return RequestMock(mockProvider.GetData(), mockProvider.ResultState, mockProvider.StatusCode, userState, completedHandler);
		}

		public override object GetCameras(string[] locations, object userState, OnRequestCompleted completedHandler)
		{
			MockCommonCamerasDataProvider camerasMockProvider = new MockCommonCamerasDataProvider(locations);
			return RequestMock(camerasMockProvider.GetData(), camerasMockProvider.ResultState, camerasMockProvider.StatusCode, userState, completedHandler);
		}

		/// <summary>
		/// The caller's own payload comes back unchanged as the response, with no stored state
		/// updated.
		/// </summary>
		public override object SetKeyValueActual(string id, string data, object userState, OnRequestCompleted completedHandler)
		{
			return RequestMock(data, ResultState.OK, HttpStatusCode.Accepted, userState, completedHandler);
		}

		public override object GetKeyValueRegistrations(string id, object userState, OnRequestCompleted completedHandler)
		{
			MockCommonLocationRegistrationDataProvider mockProvider = new MockCommonLocationRegistrationDataProvider(id);
			return RequestMock(mockProvider.GetData(), mockProvider.ResultState, mockProvider.StatusCode, userState, completedHandler);
		}

		public override object SetKeyValueRegistration(string id, string data, object userState, OnRequestCompleted completedHandler)
		{
			return RequestMock(data, ResultState.OK, HttpStatusCode.Accepted, userState, completedHandler);
		}

		public override object DeleteKeyValueRegistration(string id, string data, object userState, OnRequestCompleted completedHandler)
		{
			return RequestMock(data, ResultState.OK, HttpStatusCode.Accepted, userState, completedHandler);
		}
	}
}
