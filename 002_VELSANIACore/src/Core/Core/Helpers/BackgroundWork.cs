/*
 * Helpers for building and reading Newtonsoft JSON trees. The JObject extensions add string,
 * numeric and boolean properties only when the input is usable. The JToken extensions read the
 * value at a JSON path and convert it with invariant-culture parsing, falling back to a default.
 * Every typed reader goes through GetTokenString, so a missing path, null content and an empty
 * string all lead to the default. MembersOf returns a member's name from a lambda, and
 * ObjectForSort pairs an object with comparable keys.
 */
using System;
using System.Linq.Expressions;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Core.Helpers
{
    public static class MembersOf<T>
    {
        /// <summary>
        /// 获取字段名称。示例： MembersOf<int>.GetName(x => x.Number);
        /// </summary>
        public static string GetName<TMemberName>(Expression<Func<T, TMemberName>> expr)
        {
            // Only a direct member access qualifies: x => x.Name gives "Name" and x => x.A.B gives
            // "B", while a body that is a conversion or a method call throws here.
            var me = expr.Body as MemberExpression;

            if (me == null)
            {
                throw new InvalidOperationException("Expression must be of member access");
            }

            return me.Member.Name;
        }
    }
    //>================================================================================================================
    public static class JobjectExtension
    {
        public static void AddStringValue(this JObject jRoot, string key, string value, bool ignoreIfEmpty = false)
        {
            // A null value is always skipped; an empty string is still added as "" unless
            // ignoreIfEmpty is true.
            if (value == null)
            {
                return;
            }
            if (ignoreIfEmpty && string.IsNullOrEmpty(value))
            {
                return;
            }
            // JObject.Add throws if the key is already present, so each key can be added only once
            // per object.
            jRoot.Add(key, new JValue(value));
        }

        public static void AddNumericValue(this JObject jRoot, string key, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            decimal checkValue;
            // NumberStyles.Any with the invariant culture accepts signs and thousands separators,
            // so "1,234.50" parses to 1234.50; text that fails to parse adds nothing.
            if (decimal.TryParse(value, System.Globalization.NumberStyles.Any
                , System.Globalization.CultureInfo.InvariantCulture, out checkValue))
            {
                JTokenWriter jWriter = new JTokenWriter();
                // Writing the invariant text as a raw value keeps the decimal's scale, so 1234.50
                // is emitted as 1234.50 and not reformatted.
                jWriter.WriteRawValue(checkValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
                jRoot.Add(key, jWriter.Token);
            }
        }

        public static void AddNumericValue(this JObject jRoot, string key, int value)
        {
            JTokenWriter jWriter = new JTokenWriter();
            jWriter.WriteRawValue(value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            jRoot.Add(key, jWriter.Token);
        }

        public static void AddNumericValue(this JObject jRoot, string key, float value)
        {
            JTokenWriter jWriter = new JTokenWriter();
            jWriter.WriteRawValue(value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            jRoot.Add(key, jWriter.Token);
        }

        public static void AddNumericValue(this JObject jRoot, string key, double value)
        {
            JTokenWriter jWriter = new JTokenWriter();
            // The invariant culture always uses a period as decimal separator, so the raw JSON
            // number stays valid on machines whose culture writes a comma.
            jWriter.WriteRawValue(value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            jRoot.Add(key, jWriter.Token);
        }

        public static void AddNumericValue(this JObject jRoot, string key, decimal value)
        {
            JTokenWriter jWriter = new JTokenWriter();
            jWriter.WriteRawValue(value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            jRoot.Add(key, jWriter.Token);
        }

        public static void AddBooleanValue(this JObject jRoot, string key, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            bool checkValue = false;
            // bool.TryParse accepts only "true" or "false" in any letter case, ignoring
            // surrounding spaces; "1", "yes" and other text add nothing.
            if (bool.TryParse(value, out checkValue))
            {
                jRoot.Add(key, new JValue(checkValue));
            }
        }
    }

    public static class JtokenExtension
    {
        /// <summary>
        /// 路径不存在直接返回默认值，路径存在，而内容为空，则会返回空
        /// </summary>
        public static string GetTokenString(this JToken root, string path, string defaultValue = "")
        {
            // SelectToken resolves a JSON path such as "data.items[0].id" and returns null when
            // nothing matches, which leads to defaultValue.
            JToken token = root.SelectToken(path);
            if (token == null)
            {
                return defaultValue;
            }
            if (token is JValue)
            {
                // Scalars are converted with the invariant culture, so numbers read back in a
                // culture-independent form; objects and arrays come back below as their JSON text.
                return (token as JValue).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                return token.ToString();
            }
        }

        public static int GetTokenInt(this JToken root, string path, int defaultValue = 0)
        {
            var tokenString = root.GetTokenString(path);
            // Null content and an empty string both count as missing here, because GetTokenString
            // returns an empty string for them.
            if (string.IsNullOrEmpty(tokenString))
            {
                return defaultValue;
            }
            int checkValue = defaultValue;
            // When parsing fails, TryParse writes 0 into checkValue, so text such as "abc" returns
            // 0 and not defaultValue; with NumberStyles.Any, "12.0" parses to 12 but "12.5" fails.
            int.TryParse(tokenString, System.Globalization.NumberStyles.Any
                , System.Globalization.CultureInfo.InvariantCulture, out checkValue);
            return checkValue;
        }

        public static int? GetNullableTokenInt(this JToken root, string path)
        {
            var tokenString = root.GetTokenString(path);
            // A missing path, null content and empty text also give null, so callers can tell
            // absence apart from a real 0.
            if (!string.IsNullOrEmpty(tokenString))
            {
                // 如果字符串不为空，但是转换失败，还是返回 Null
                int checkValue = 0;
                if (int.TryParse(tokenString, System.Globalization.NumberStyles.Any
                    , System.Globalization.CultureInfo.InvariantCulture, out checkValue))
                {
                    return checkValue;
                }
            }
            return null;
        }

        public static decimal GetTokenDecimal(this JToken root, string path, decimal defaultValue = 0)
        {
            var tokenString = root.GetTokenString(path);
            if (string.IsNullOrEmpty(tokenString))
            {
                return defaultValue;
            }
            decimal checkValue = defaultValue;
            // Same fallback as GetTokenInt: a failed parse leaves 0, while "1,000.5" parses to
            // 1000.5.
            decimal.TryParse(tokenString, System.Globalization.NumberStyles.Any
                , System.Globalization.CultureInfo.InvariantCulture, out checkValue);
            return checkValue;
        }

        public static decimal? GetNullableTokenDecimal(this JToken root, string path)
        {
            var tokenString = root.GetTokenString(path);
            if (!string.IsNullOrEmpty(tokenString))
            {
                decimal checkValue = 0;
                if (decimal.TryParse(tokenString, System.Globalization.NumberStyles.Any
                    , System.Globalization.CultureInfo.InvariantCulture, out checkValue))
                {
                    return checkValue;
                }
            }
            return null;
        }

        public static bool GetTokenBool(this JToken root, string path, bool defaultValue = false)
        {
            var tokenString = root.GetTokenString(path);
            if (string.IsNullOrEmpty(tokenString))
            {
                return defaultValue;
            }
            bool checkValue = defaultValue;
            // bool.TryParse sets false on failure, so "yes" returns false even when defaultValue
            // is true.
            bool.TryParse(tokenString, out checkValue);
            return checkValue;
        }

        public static bool? GetNullableTokenBool(this JToken root, string path)
        {
            var tokenString = root.GetTokenString(path);
            if (!string.IsNullOrEmpty(tokenString))
            {
                bool checkValue = false; ;
                // Only "true" or "false" in any letter case produce a value; anything else gives
                // null.
                if (bool.TryParse(tokenString, out checkValue))
                {
                    return checkValue;
                }
            }
            return null;
        }

        public static float GetTokenFloat(this JToken root, string path, float defaultValue = 0f)
        {
            var tokenString = root.GetTokenString(path);
            if (string.IsNullOrEmpty(tokenString))
            {
                return defaultValue;
            }
            float checkValue = defaultValue;
            // A failed float parse also leaves 0 and not defaultValue.
            float.TryParse(tokenString, System.Globalization.NumberStyles.Any
                , System.Globalization.CultureInfo.InvariantCulture, out checkValue);
            return checkValue;
        }

        public static DateTime GetTokenDateTime(this JToken root, string path)
        {
            // Missing or empty values give DateTime.MinValue.
            return root.GetTokenDateTime(path, DateTime.MinValue);
        }

        public static DateTime GetTokenDateTime(this JToken root, string path, DateTime defaultValue)
        {
            var tokenString = root.GetTokenString(path);
            if (string.IsNullOrEmpty(tokenString))
            {
                return defaultValue;
            }
            DateTime checkValue = defaultValue;
            // The result is whatever the helper leaves in checkValue; the text format it accepts
            // is decided by DateTimeHelper, not here.
            Common.Helper.DateTimeHelper.TryParseFromWebAccessFormat(tokenString, out checkValue);
            return checkValue;
        }

        public static DateTime GetTokenOriDateTime(this JToken root, string path, DateTime defaultValue = default(DateTime))
        {
            var tokenString = root.GetTokenString(path);
            if (string.IsNullOrEmpty(tokenString))
            {
                return defaultValue;
            }
            DateTime checkValue = defaultValue;
            // Same flow as GetTokenDateTime, but through the helper's other format parser, and
            // with default(DateTime) as the default.
            Common.Helper.DateTimeHelper.TryParseFromWebAccessOriFormat(tokenString, out checkValue);
            return checkValue;
        }

        public static DateTimeOffset GetTokenDateTimeOffset(this JToken root, string path)
        {
            return root.GetTokenDateTimeOffset(path, DateTimeOffset.MinValue);
        }

        public static DateTimeOffset GetTokenDateTimeOffset(this JToken root, string path, DateTimeOffset defaultValue)
        {
            var tokenString = root.GetTokenString(path);
            if (string.IsNullOrEmpty(tokenString))
            {
                return defaultValue;
            }
            DateTimeOffset checkValue = defaultValue;
            // Same flow as GetTokenDateTime, using the helper overload that fills a
            // DateTimeOffset.
            Common.Helper.DateTimeHelper.TryParseFromWebAccessFormat(tokenString, out checkValue);
            return checkValue;
        }
    }

    //>================================================================================================================
    public class ObjectForSort<TObj>
    {
        /// <summary>
        /// Wraps Obj with three IComparable keys; the class compares nothing itself, so any
        /// ordering depends on the caller reading these properties.
        /// </summary>
        public TObj Obj
        {
            get;
            set;
        }

        public IComparable SortColumnRawValue
        {
            get;
            set;
        }

        public IComparable FirstSortKey
        {
            get;
            set;
        }

        public IComparable SecondSortKey
        {
            get;
            set;
        }
    }
}
