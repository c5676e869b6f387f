/*
 * Gives entity classes three service calls that each throw NotSupportedException unless a derived
 * class overrides them, so a subclass supports only the calls it overrides.
 */
using System;
using VELSANIA.Core.DataProvider.Entity;

namespace VELSANIA.Core.ResourcesData.DataProvider
{
	public abstract class BaseRichedObjectEntity : BaseEntity
	{

		#region RichedObjectEntity Service APIs

		/// <summary>
		/// The filter parameters match those RichedObjectQueryHelperV2.GetObjectsQuery turns into a
		/// query string.
		/// </summary>
		public virtual object Objects (string origin, string[] categories, string[] names, string[] locations, string[] ids, DateTimeOffset lastProcessTime, object userState, OnRequestCompleted completedHandler) { throw new NotSupportedException(); }

		public virtual object KeyInfos (string[] categories, string[] names, object userState, OnRequestCompleted completedHandler) { throw new NotSupportedException(); }

		public virtual object KeyValues (string [] categories, string[] names, string[] locations, object userState, OnRequestCompleted completedHandler) { throw new NotSupportedException(); }

		#endregion
	}
}
