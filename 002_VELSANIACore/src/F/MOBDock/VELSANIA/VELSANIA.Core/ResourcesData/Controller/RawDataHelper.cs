/*
 * Turns raw metadata value strings into comparable values and formatted number text. GetRawValue
 * picks a conversion from the type name that KeyValueDataHelper resolves. Parsing uses the
 * invariant culture, and input that fails to parse becomes a default of 0, false or
 * DateTime.MinValue instead of an error.
 */
namespace VELSANIA.Core.ResourcesData.Controller
{
    using System;
    using System.Globalization;

    public static class RawDataHelper
    {
        /// <summary>
        /// The result is always a non-null IComparable, so values of one type can be sorted.
        /// Text-like types compare by displayValue, while numbers, booleans and dates compare by
        /// their parsed value from value.
        /// </summary>
        public static IComparable GetRawValue(string value, string displayValue, string valueType)
        {
            ValueDataType valueDataType = KeyValueDataHelper.GetKeyValueDataType(valueType);
            IComparable result = null;
            switch (valueDataType)
            {
                case ValueDataType.String:
                    // Blankness is tested on value, not displayValue. Example: value " " with
                    // displayValue "Red" gives an empty string, so blank entries sort together.
                    result = string.IsNullOrWhiteSpace(value) ? string.Empty : displayValue;
                    break;
                case ValueDataType.Numeric:
                    // GetDecimal returns 0 for unparsable input, so "abc" sorts the same as "0".
                    result = GetDecimal(value);
                    break;
                case ValueDataType.Boolean:
                    bool boolValue;
                    result = bool.TryParse(value, out boolValue) ? boolValue : false;
                    break;
                case ValueDataType.Date:
                    DateTime dateTime = DateTime.MinValue;
                    // Date and Datetime use the same parser; a failed parse gives
                    // DateTime.MinValue, which sorts before every real date.
                    result = (Common.Helper.DateTimeHelper.TryParseFromWebAccessFormat(value, out dateTime)) ?
                        dateTime : DateTime.MinValue;
                    break;
                case ValueDataType.Datetime:
                    DateTime dateTimeValue = DateTime.MinValue;
                    result = (Common.Helper.DateTimeHelper.TryParseFromWebAccessFormat(value, out dateTimeValue)) ?
                        dateTimeValue : DateTime.MinValue;
                    break;
                case ValueDataType.Enum:
                    // Enum, Object and any unrecognised type are handled the same way as String.
                    result = string.IsNullOrWhiteSpace(value) ? string.Empty : displayValue;
                    break;
                case ValueDataType.Object:
                    result = string.IsNullOrWhiteSpace(value) ? string.Empty : displayValue;
                    break;
                default:
                    result = string.IsNullOrWhiteSpace(value) ? string.Empty : displayValue;
                    break;

            }

            return result;
        }

        public static string GetNumberDisplayValue(string value, int precision = 0)
        {
            // Null or empty input shows a dash, but whitespace goes on to parsing and shows as
            // zero.
            if (string.IsNullOrEmpty(value))
            {
                return "-";
            }

            decimal temp;
            // The result of TryParse is ignored, so text that does not parse formats as 0.
            // NumberStyles.Number rejects currency symbols and exponents, so "1E3" shows as "0".
            decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out temp);
            string format = string.Format("N{0}", precision);
            // Parsing uses the invariant culture but formatting uses the current culture. Example:
            // "1234.5" with precision 2 gives "1,234.50" under an English culture.
            return temp.ToString(format);
        }

        public static string GetNumberDisplayValue(decimal value, int precision = 0)
        {
            string format = string.Format("N{0}", precision);
            return value.ToString(format);
        }

        public static string GetNumberDisplayValue(int value, int precision = 0)
        {
            string format = string.Format("N{0}", precision);
            return value.ToString(format);
        }

        public static string GetNumberDisplayValue(float value, int precision = 0)
        {
            string format = string.Format("N{0}", precision);
            return value.ToString(format);
        }

        public static int GetInt(string strValue)
        {
            int intValue = 0;
            // NumberStyles.Any with the invariant culture accepts grouping, so "1,000" gives 1000.
            // Any failed parse leaves 0.
            int.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out intValue);

            return intValue;
        }

        public static double GetDouble(string strValue)
        {
            double dblValue = 0;
            double.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out dblValue);

            return dblValue;
        }

        public static decimal GetDecimal(string strValue)
        {
            decimal result;
            // TryParse sets result to 0 when parsing fails, which callers such as GetRawValue rely
            // on as the default.
            decimal.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out result);

            return result;
        }
    }
}
