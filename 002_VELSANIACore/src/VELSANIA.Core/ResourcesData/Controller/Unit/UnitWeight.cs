/*
 * Gives the weight unit label for the current unit system, read again on each access: Metric gives
 * kilograms, Us and Imperial give pounds, and any other system an empty string.
 */
namespace VELSANIA.Core.ResourcesData.Controller.Unit
{
    public class UnitWeight : BaseUnit
    {
        public string UnitId
        {
            get
            {
                switch (GetCurrentUnitSystem())
                {
                    case SystemUnit.Metric:
                        return "Kilogram (kg)";
                    case SystemUnit.Us:
                        return "Pound (lb)";
                    case SystemUnit.Imperial:
                        return "Pound (lb)";
                    default:
                        return string.Empty;
                }
            }
        }

        public UnitWeight()
        {
        }
    }
}
