/*
 * Converts between key-value type strings and ValueDataType, formats stored values for display,
 * and validates required and min/max rules. Only the part of a type string before '/' is matched,
 * ignoring case. Display, required checks and emptiness treat an empty Guid as unset. Display and
 * emptiness also treat a date or datetime before 1970 as unset. The display, validation and
 * emptiness checks all resolve type strings through GetKeyValueDataType.
 */
using System;
using System.Globalization;
using Common.Helper;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.ResourcesData.Controller
{
    public static class KeyValueDataHelper
    {
        public static ValueDataType GetKeyValueDataType(string valueType)
        {
            if (string.IsNullOrEmpty(valueType))
            {
                return ValueDataType.Invalid;
            }

            // Any suffix after '/' is ignored. For example, "Numeric/int" splits to "Numeric",
            // which lowercases to "numeric" and gives Numeric.
            var typeSplit = valueType.Split('/');

            switch (typeSplit[0].ToLowerInvariant())
            {

                case "string":
                    return ValueDataType.String;
                case "datetime":
                    return ValueDataType.Datetime;
                case "date":
                    return ValueDataType.Date;
                case "time":
                    return ValueDataType.Time;
                case "numeric":
                    return ValueDataType.Numeric;
                case "enumeration":
                    return ValueDataType.Enum;
                case "object":
                    return ValueDataType.Object;
                case "boolean":
                    return ValueDataType.Boolean;
                case "array":
                    return ValueDataType.Array;
                case "node":
                    return ValueDataType.Node;
                default:
                    return ValueDataType.Invalid;
            }
        }

        /// <summary>
        /// Reverses GetKeyValueDataType for the named types. Invalid and unknown values give an
        /// empty string, which maps back to Invalid.
        /// </summary>
        public static string GetStringKeyValueDataType(ValueDataType valueType)
        {
            switch (valueType)
            {
                case ValueDataType.String:
                    return "string";
                case ValueDataType.Datetime:
                    return "datetime";
                case ValueDataType.Date:
                    return "date";
                case ValueDataType.Time:
                    return "time";
                case ValueDataType.Numeric:
                    return "numeric";
                case ValueDataType.Enum:
                    return "enumeration";
                case ValueDataType.Object:
                    return "object";
                case ValueDataType.Boolean:
                    return "boolean";
                case ValueDataType.Array:
                    return "array";
                case ValueDataType.Node:
                    return "node";
                case ValueDataType.Invalid:
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Time alone is not counted as a date-time type.
        /// </summary>
        public static bool IsDateTimeValueType(string strValueType)
        {
            ValueDataType valueType = GetKeyValueDataType(strValueType);
            if (valueType == ValueDataType.Date || valueType == ValueDataType.Datetime)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resolves the type string, then uses the enum overload, so unknown strings fall to its
        /// default branch.
        /// </summary>
        public static string GetDisplayValue(string valueType, string actualValue, string actualDisplay, int precision = 0, string unitSymbol = "", string unitAlignment = "")
        {

            ValueDataType type = GetKeyValueDataType(valueType);

            return GetDisplayValue(type, actualValue, actualDisplay, precision, unitSymbol, unitAlignment);
        }




        public static string GetDisplayValue(ValueDataType valueType, string actualValue, string actualDisplay, int precision = 0, string unitSymbol = "", string unitAlignment = "")
        {
            // Node is exempt because it displays actualDisplay rather than the raw value. Every
            // other type shows "-" when the raw value is null or empty.
            if (valueType != ValueDataType.Node && string.IsNullOrEmpty(actualValue))
            {
                return "-";
            }

            switch (valueType)
            {
                case ValueDataType.Datetime:
                    // Values before 1970 are treated as unset and shown as "-".
                    if (DateTimeHelper.IsLessThan1970(actualValue))
                    {
                        return "-";
                    }
                    return DateTimeHelper.ParseToDateTimeString(actualValue);
                case ValueDataType.Date:
                    if (DateTimeHelper.IsLessThan1970(actualValue))
                    {
                        return "-";
                    }
                    // The time part is dropped before formatting as a date.
                    var datevalue = DateTimeHelper.ExtractDateOnly(actualValue);
                    return DateTimeHelper.ParseToDateString(datevalue, true);
                case ValueDataType.Numeric:
                    var numvalue = RawDataHelper.GetNumberDisplayValue(actualValue,precision);
                    if (!string.IsNullOrEmpty(unitSymbol))
                    {
                        // Only the exact string "left" puts the unit first. For example, if the
                        // formatted number is "12.5" and the unit is "kg", "left" gives "kg 12.5"
                        // and any other alignment, including empty, gives "12.5 kg".
                        if(unitAlignment == "left")
                        {
                            numvalue = string.Format("{0} {1}",unitSymbol,numvalue);

                        }else
                        {
                            numvalue = string.Format("{0} {1}",numvalue,unitSymbol);
                        }
                    }
                    return numvalue;
                case ValueDataType.Time:
                    return DateTimeHelper.ParseToTimeString(actualValue);
                case ValueDataType.Object:
                    // Empty values were already caught above, so in practice this rejects only
                    // Guid.Empty, meaning no referenced object.
                    if ((string.IsNullOrEmpty(actualValue) || actualValue == Guid.Empty.ToString()))
                    {
                        return "-";
                    }
                    else
                    {
                        return actualDisplay;
                    }
                case ValueDataType.String:
                case ValueDataType.Boolean:
                case ValueDataType.Enum:
                case ValueDataType.Array:
                    return actualDisplay;
                case ValueDataType.Node:

                    if (string.IsNullOrEmpty(actualDisplay)) {
                        return "-";
                    }
                    return actualDisplay;
                default:
                    // Invalid and unlisted types show the raw value.
                    return actualValue;
            }
        }


        /// <summary>
        /// A field that is not required always passes. A required one fails on null or empty, and
        /// for Object types also on Guid.Empty.
        /// </summary>
        public static bool CheckRequiredField(ValueDataType valueType, bool isRequired, string value)
        {
            if (isRequired)
            {
                bool check = string.IsNullOrEmpty(value);

                if (valueType == ValueDataType.Object)
                {
                    check = check || (value == Guid.Empty.ToString());
                }

                if (check)
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Only string, numeric, date, datetime and time have bounds. Object, Boolean, Enum, Array,
        /// Node and Invalid always pass.
        /// </summary>
        public static bool CheckMinMax(ValueDataType valueType, string value, string min, string max)
        {
            switch (valueType)
            {
                case ValueDataType.String:
                    return CheckStringMinMax(value, min, max);
                case ValueDataType.Numeric:
                    return CheckNumericMinMax(value, min, max);
                case ValueDataType.Datetime:
                    return CheckDateTimeMinMax(value, min, max);
                case ValueDataType.Date:
                    return CheckDateMinMax(value, min, max);
                case ValueDataType.Time:
                    return CheckTimeMinMax(value, min, max);
                case ValueDataType.Object:
                default:
                    break;
            }

            return true;
        }

        public static bool CheckStringMinMax(string value, string strMin, string strMax)
        {
            int max = 0;
            // Bounds apply to string length. An unparsable max means no upper limit, and an
            // unparsable min stays 0. For example, min "3" with max "" rejects "ab", because its
            // length 2 is less than 3.
            if (!int.TryParse(strMax, out max))
            {
                max = int.MaxValue;
            }

            int min = 0;
            int.TryParse(strMin, out min);

            // An empty value passes only when no minimum length was set.
            if (string.IsNullOrEmpty(value))
            {
                if (min != 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            if (value.Length < min || value.Length > max)
            {
                return false;
            }

            return true;
        }

        public static bool CheckNumericMinMax(string strValue, string strMin, string strMax)
        {
            if (!string.IsNullOrEmpty(strValue))
            {
                decimal min = 0;
                bool isNum = false;
                // Invariant culture keeps "1.5" parsing the same whatever the thread culture is.
                // An unparsable bound widens to the decimal extreme.
                isNum = decimal.TryParse(strMin, NumberStyles.Any, CultureInfo.InvariantCulture, out min);
                if (!isNum)
                {
                    min = decimal.MinValue;
                }

                decimal max = 0;
                if (!decimal.TryParse(strMax, NumberStyles.Any, CultureInfo.InvariantCulture, out max))
                {
                    max = decimal.MaxValue;
                }

                decimal value = 0;
                // If the value does not parse, decimal.TryParse leaves 0, so 0 is what gets
                // compared. For example, "abc" with min "5" fails.
                isNum = isNum | decimal.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out value);

                if (value < min || value > max)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// An empty value passes, and otherwise all three strings are parsed with the web-access
        /// parser and compared directly.
        /// </summary>
        public static bool CheckDateTimeMinMax(string strValue, string strMin, string strMax)
        {
            if (!string.IsNullOrEmpty(strValue))
            {
                DateTimeOffset min = DateTimeOffset.Now;
                DateTimeHelper.TryParseFromWebAccessFormat(strMin, out min);

                DateTimeOffset max = DateTimeOffset.Now;
                DateTimeHelper.TryParseFromWebAccessFormat(strMax, out max);

                DateTimeOffset value = DateTimeOffset.Now;
                DateTimeHelper.TryParseFromWebAccessFormat(strValue, out value);

                if (value < min || value > max)
                {
                    return false;
                }
            }

            return true;
        }

        public static bool CheckDateMinMax(string strValue, string strMin, string strMax)
        {
            if (!string.IsNullOrEmpty(strValue))
            {
                DateTimeOffset min = DateTimeOffset.Now;
                DateTimeHelper.TryParseFromWebAccessFormat(strMin, out min);
                // All three are reduced to dates, so any time on the min or max day still passes.
                min = DateTimeHelper.ExtractDateOnly(min);

                DateTimeOffset max = DateTimeOffset.Now;
                DateTimeHelper.TryParseFromWebAccessFormat(strMax, out max);
                max = DateTimeHelper.ExtractDateOnly(max);

                DateTimeOffset value = DateTimeOffset.Now;
                DateTimeHelper.TryParseFromWebAccessFormat(strValue, out value);
                value = DateTimeHelper.ExtractDateOnly(value);

                if (value < min || value > max)
                {
                    return false;
                }
            }

            return true;
        }


        public static bool CheckTimeMinMax(string strValue, string strMin, string strMax)
        {
            // Time bounds are enforced only when the value and both bounds are present. For
            // example, "18:30" against "08:00" to "17:00" fails.
            if (!string.IsNullOrEmpty(strValue) && !string.IsNullOrEmpty(strMin) && !string.IsNullOrEmpty(strMax))
            {
                TimeSpan min = new TimeSpan(0, 0, 0);
                TimeSpan.TryParse(strMin, out min);

                TimeSpan max = new TimeSpan(0, 0, 0);
                TimeSpan.TryParse(strMax, out max);

                TimeSpan value = new TimeSpan(0, 0, 0);
                TimeSpan.TryParse(strValue, out value);

                if (value < min || value > max)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The per-value flag overrides the key's setting. None defers to the key info, and any
        /// unrecognised flag number counts as read-only.
        /// </summary>
        public static bool IsReadOnly(IKeyInfo keyInfo, IObjKeyValue objKv)
        {
            switch (objKv.ReadOnlyFlag)
            {
                case (int)ReadOnlyFlag.None:
                    return keyInfo.ReadOnly;
                case (int)ReadOnlyFlag.True:
                    return true;
                case (int)ReadOnlyFlag.False:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Uses the same notion of empty as the display code. A pre-1970 date or datetime, or
        /// Guid.Empty for an object, counts as empty even though the string is not.
        /// </summary>
        public static bool IsEmptyValue(IKeyInfo keyInfo, IObjKeyValue objKv)
        {
            bool isEmptyValue = string.IsNullOrEmpty(objKv.Value);

            if (!isEmptyValue)
            {
                switch (GetKeyValueDataType(keyInfo.ValueType))
                {
                    case ValueDataType.Datetime:
                    case ValueDataType.Date:
                        if (DateTimeHelper.IsLessThan1970(objKv.Value))
                        {
                            isEmptyValue = true;
                        }
                        break;
                    case ValueDataType.Object:
                        if (objKv.Value == Guid.Empty.ToString())
                        {
                            isEmptyValue = true;
                        }
                        break;
                }
            }

            return isEmptyValue;
        }
    }
}
