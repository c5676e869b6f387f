/*
 * Base for unit classes; GetCurrentUnitSystem parses the server's unit system setting again on
 * every call.
 */
namespace VELSANIA.Core.ResourcesData.Controller.Unit
{
    using System;

    public abstract class BaseUnit
    {
        public BaseUnit()
        {
        }

        public SystemUnit GetCurrentUnitSystem()
        {
            SystemUnit systemUnitGlobal = SystemUnit.Metric;
            Enum.TryParse<SystemUnit>(CoreManager.Instance.ServerSettings.UnitSystem, out systemUnitGlobal);

            return systemUnitGlobal;
        }
    }
}
