/*
 * Builds query-string fragments one key at a time. The caller keeps a separator variable that
 * starts at "?" and passes it by ref, so the first fragment gets "?" and every later one gets "&".
 */
namespace VELSANIA.Core.DataProvider.Entity
{
    public static class QueryHelper{
        /// <summary>
        /// Starting from "?", a culture "en" fragment yields "?culture=en" and flips the variable
        /// to "&amp;", so a following int key gives "&amp;page=2".
        /// </summary>
        public static string GetSeperator(ref string seperator)
        {
            if (seperator == "?")
            {
                seperator = "&";
                return "?";
            }
            return seperator;
        }
        
        public static string MakeQuery(ref string keySeparator, string key, string[] values, string valueSeparator)
        {
            // Null or empty values emit nothing and leave the separator untouched, while the int
            // overload always emits a fragment.
            if (values == null || values.Length == 0)
            {
                return string.Empty;
            }
            return string.Format("{0}{1}={2}", GetSeperator(ref keySeparator), key, string.Join(valueSeparator, values));
        }

        public static string MakeQuery(ref string keySeparator, string key, string[] values)
        {
            return MakeQuery(ref keySeparator, key, values, ",");
        }

        public static string MakeQuery(ref string keySeparator, string key, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            return string.Format("{0}{1}={2}", GetSeperator(ref keySeparator), key, value);
        }

        public static string MakeQuery(ref string keySeparator, string key, int value)
        {
            return string.Format("{0}{1}={2}", GetSeperator(ref keySeparator), key, value);
        }
    }

}
