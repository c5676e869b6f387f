/*
 * Shows a location id as the location's full name from the cached location table. Initialize loads
 * every cached location into memory and GetDisplay looks Value up by Guid, so Initialize must run
 * before GetDisplay.
 */
#pragma warning disable CS0618

namespace VELSANIA.Core.ResourcesData.Controller
{
    using System.Collections.Generic;
    using System.Linq;

    using VELSANIA.Core.Database;
    using VELSANIA.Core.Main.Session.Model;
    using VELSANIA.Core.ResourcesData.Model;

    /// <summary>
    /// Handles the location object properties.
    /// </summary>
    /// <typeparam name="TObj">The type of the object.</typeparam>
    public abstract class BaseTypeLocationObjProperty<TObj> : BaseObjProperty<TObj>
    {
        private List<LocationsCacheTable> mLocationList;

        public BaseTypeLocationObjProperty() : base()
        {
        }

        public override void Initialize()
        {
            mLocationList = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<LocationsCacheTable>();
        }

        /// <summary>
        /// An unknown id is shown as is, and a null or empty one as "-".
        /// </summary>
        public override string GetDisplay()
        {
            string displayResult = string.Empty;

            LocationsCacheTable data = mLocationList.FirstOrDefault(i => i.Guid == Value);
            if (data != null)
            {
                displayResult = data.FullNameWithoutFarm;  // We want to avoid having farm name in the location string.
            }
            else
            {
                if (!string.IsNullOrEmpty(Value))
                {
                    displayResult = Value;
                }
                else
                {
                    displayResult = "-";
                }
            }

            return displayResult;
        }

        /// <summary>
        /// The raw value is the id itself, not the name GetDisplay shows.
        /// </summary>
        public override System.IComparable GetRawValue()
        {
            return Value;
        }
    }
}
