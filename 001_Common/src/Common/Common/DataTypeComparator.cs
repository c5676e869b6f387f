/*
 * Picks a string comparer by data-type name so that values stored as text sort by their typed
 * meaning. ForType normalizes the name and looks it up in a shared static table, and falls back to
 * plain string comparison. The int, float and datetime comparers parse both sides: when both parse
 * they compare the values, when only one parses the parsable value sorts after the other, and when
 * neither parses they compare as strings.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    public class DataTypeComparator
    {
        /// <summary>
        /// Negated to 1 in the comparers, where a parsable x must rank above an unparsable y.
        /// </summary>
        const int LESS_THAN = -1;

        static IntComparer INT_COMPARER = new IntComparer();
        static FloatComparer FLOAT_COMPARER = new FloatComparer();
        static StringComparer STRING_COMPARER = new StringComparer();
        static DateTimeComparer DATETIME_COMPARER = new DateTimeComparer();
        
        /// <summary>
        /// Several names share one comparer instance; bool, enum and combinable values compare as
        /// raw strings.
        /// </summary>
        static IDictionary<String, IComparer<string>> COMPARERS = new Dictionary<String, IComparer<string>> {
            { "int", INT_COMPARER },
            { "float", FLOAT_COMPARER },
            { "string", STRING_COMPARER },
            { "datetime", DATETIME_COMPARER },
            { "date", DATETIME_COMPARER },
            { "time", DATETIME_COMPARER },
            { "bool", STRING_COMPARER },
            { "enum", STRING_COMPARER },
            { "combinable", STRING_COMPARER }
        };

        public static IComparer<String> ForType(String dataType)
        {
            if (dataType != null)
            {
                // Lowercasing and trimming let a name such as " Int " match the "int" key.
                String key = dataType.ToLower().Trim();
                if (COMPARERS.ContainsKey(key))
                {
                    return COMPARERS[key];
                }
            }

            return STRING_COMPARER;
        }

        class IntComparer : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                int xValue = 0, yValue = 0;

                bool xOk = int.TryParse(x, out xValue);
                bool yOk = int.TryParse(y, out yValue);
                if (xOk && yOk)
                {
                    return xValue.CompareTo(yValue);
                }
                else if (xOk || yOk)
                {
                    // Example: x = "5" and y = "abc" gives 1, and the reverse gives -1, so
                    // unparsable text comes first in ascending order.
                    return xOk ? -LESS_THAN : LESS_THAN;
                }
                else
                {
                    // string.Compare here is culture-sensitive and ranks null below any string.
                    return string.Compare(x, y);
                }
            }
        }

        class FloatComparer : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                float xValue = 0, yValue = 0;

                bool xOk = float.TryParse(x, out xValue);
                bool yOk = float.TryParse(y, out yValue);
                if (xOk && yOk)
                {
                    return xValue.CompareTo(yValue);
                }
                else if (xOk || yOk)
                {
                    return xOk ? -LESS_THAN : LESS_THAN;
                }
                else
                {
                    return string.Compare(x, y);
                }
            }
        }

        class DateTimeComparer : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                DateTime xValue, yValue;

                // DateTime.TryParse uses the current culture, so which strings parse depends on
                // the device locale.
                bool xOk = DateTime.TryParse(x, out xValue);
                bool yOk = DateTime.TryParse(y, out yValue);
                if (xOk && yOk)
                {
                    return xValue.CompareTo(yValue);
                }
                else if (xOk || yOk)
                {
                    return xOk ? -LESS_THAN : LESS_THAN;
                }
                else
                {
                    return string.Compare(x, y);
                }
            }
        }

        class StringComparer : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                return string.Compare(x, y);
            }
        }
    }
}
