/*
 * Supplies the alarm data access object that fits the running server, plus base alarm operations
 * that each throw NotSupportedException unless a subclass overrides them. The Instance getter
 * reads the alarm server plugin's version and returns a V1 or V2 entity by major version, or a
 * mock entity when the machine is a mock. Each read of Instance builds a new object, so callers
 * share no state through it.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Plugins;
using static VELSANIA.Core.VersionManager;

namespace VELSANIA.Plugins.Alarm.Core.DataProvider.Entity
{
	public abstract class AlarmsEntity : BaseEntity
	{

		public static AlarmsEntity Instance {
			get {
				// The version is fetched before the mock check, so this call runs even when a mock
				// entity is returned.
				VersionHolder version = CoreManager.Instance.VersionManager.GetServerPluginVersion (ServerPluginList.ALARM); 

				if (!CoreManager.Instance.Machine.IsMock) {
					switch (version.Major) {
					case 1:
						return new AlarmsEntityV1();
					case 2:
						return new AlarmsEntityV2();
					default:
						break;
					}
				}
				else {
					return new MockAlarmsEntity();
				}
				// Reached only on a real machine whose major version is neither 1 nor 2; for
				// example, major 3 ends here.
				throw new NotSupportedException(string.Format("Unsupported version: {0}", version));
			}
		}

		public AlarmsEntity()
			: base()
		{
		}

		/// <summary>
		/// A caller gets this exception for any operation its version does not override, such as
		/// GetWarnings on V1 or V2, or any acknowledge call on V1.
		/// </summary>
		public virtual object GetAlarms(string[] locations, object userState, OnRequestCompleted completedHandler) {
			throw new NotSupportedException();
		}

		public virtual object GetActiveAlarms(string[] locations, bool ignoreWarning, object userState, OnRequestCompleted completedHandler) {
			throw new NotSupportedException();
		}

		public virtual object GetWarnings(string[] locations, object userState, OnRequestCompleted completedHandler) {
			throw new NotSupportedException();
		}

		public virtual object AcknowledgeAlarm(string id, string data, object userState, OnRequestCompleted completedHandler) {
			throw new NotSupportedException();
		}

		public virtual object AcknowledgeMultipleAlarm(string data, object userState, OnRequestCompleted completedHandler)
		{
			throw new NotSupportedException ();
		}

        public virtual object AcknowledgeAlarmPincode(string id, string data, string pinCode, object userState, OnRequestCompleted completedHandler)
        {
            throw new NotSupportedException();
        }
    }
}
