/*
 * Shows a temperature in the unit of the server's unit system. Initialize picks the unit label and
 * display precision, and the two conversion overrides use that label to move between the stored
 * value and the shown one; stored values are Celsius, since Metric passes them unchanged.
 */
namespace VELSANIA.Core.ResourcesData.Controller
{
    using System;
    using VELSANIA.Core.ResourcesData.Controller.Unit;

    public abstract class BaseTemperatureObjProperty<TObj> : BaseTypeNumericObjProperty<TObj>
    {
        public BaseTemperatureObjProperty()
            : base()
        {
        }

        /// <summary>
        /// Initializes the metadata.
        /// </summary>
        public override void Initialize()
        {
            SystemUnit systemUnitGlobal = SystemUnit.Metric;
            System.Enum.TryParse<SystemUnit>(CoreManager.Instance.ServerSettings.UnitSystem, out systemUnitGlobal);

            // Unit systems not listed leave UnitId and Precision as they were.
            switch (systemUnitGlobal)
            {
                case SystemUnit.Metric:
                    Metadata.UnitId = "Celsius (°C)";
                    Metadata.Precision = 0;
                    break;

                case SystemUnit.Us:
                case SystemUnit.Imperial:
                    Metadata.UnitId = "Fahrenheit (°F)";
                    Metadata.Precision = 1;
                    break;

                case SystemUnit.Scientific:
                    Metadata.UnitId = "Kelvin (K)";
                    Metadata.Precision = 2;
                    break;
            }

            // The base setup runs last, after UnitId and Precision are set.
            base.Initialize();
        }

        /// <summary>
        /// Gets the converted value.
        /// </summary>
        /// <returns>The converted.</returns>
        protected override decimal? GetConvertedValue(decimal? value)
        {
            // Example: 20 °C shows as 20 × 1.8 + 32 = 68 °F or 20 + 273.15 = 293.15 K; a null
            // value stays null.
            decimal? resultValue = value;

            if (Metadata.UnitId == "Fahrenheit (°F)")
            {
                int fahrenheitOffset = 32;
                resultValue = value * 1.8M + fahrenheitOffset;
            }
            else if (Metadata.UnitId == "Kelvin (K)")
            {
                decimal kelvinOffset = 273.15M;
                resultValue = value + kelvinOffset;
            }

            return resultValue;
        }

        /// <summary>
        /// Gets the original value.
        /// </summary>
        /// <returns>The original value.</returns>
        /// <param name="convertedValue">Converted value.</param>
        protected override decimal? GetOriginalValue(decimal? convertedValue)
        {
            // Inverse of GetConvertedValue: 68 °F gives (68 − 32) / 1.8 = 20, and 293.15 K gives
            // 20. UnitId must match the labels set in Initialize exactly, or no conversion
            // happens.
            decimal? resultValue = convertedValue;

            if (Metadata.UnitId == "Fahrenheit (°F)")
            {
                int fahrenheitOffset = 32;
                resultValue = (convertedValue - fahrenheitOffset) / 1.8M;
            }
            else if (Metadata.UnitId == "Kelvin (K)")
            {
                decimal kelvinOffset = 273.15M;
                resultValue = convertedValue - kelvinOffset;
            }

            return resultValue;
        }
    }
}
