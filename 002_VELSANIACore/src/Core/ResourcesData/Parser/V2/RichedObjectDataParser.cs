/*
 * Turns HTTP responses that carry JSON into key-info and object models, and builds JSON back from
 * those models. Each list method parses the response with ParseAsJsToken, walks a root array and
 * hands each element to ParseKeyInfoToken or ParseKeyValueToken. Those two fill a new instance
 * field by field, then call an optional post-parsing action so callers can read extra properties
 * from the same token. The three response-level methods catch any exception, log it with D.LogW
 * and return whatever was gathered before the failure. ParseToKeyInfoToken and
 * ParseToObjKeyValueToken write the same property names the parsers read.
 */
using System;
using System.Collections.Generic;


using Common.Util;
using Common.Helper;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.ResourcesData.Controller;

using Newtonsoft.Json.Linq;

namespace VELSANIA.Core.ResourcesData.Parser.V2
{
    /// <summary>
    /// Every public method is virtual, so a derived parser can replace one step, such as
    /// ParseKeyValueToken, and the list methods will call the override.
    /// </summary>
    public class RichedObjectDataParser : BaseDataParser
    {
        public RichedObjectDataParser() { }

        /// <summary>
        /// Reads the array under KeyInfoJson.ROOT into TKeyInfo items in response order. If that
        /// array is missing, the as cast yields null and the foreach throws; the catch logs a
        /// warning and returns an empty list. A failure on a later element returns only the items
        /// parsed before it.
        /// </summary>
        public virtual List<TKeyInfo> ParseKeyInfos<TKeyInfo>(WaHttpResponse response, Action<TKeyInfo, JToken> postKeyInfoParsingAction = null) where TKeyInfo : IKeyInfo, new()
        {
            var list = new List<TKeyInfo>();

            try
            {
                var jRoot = response.ParseAsJsToken();

                var jRootArray = jRoot.SelectToken(KeyInfoJson.ROOT) as JArray;

                foreach (var jKiToken in jRootArray)
                {
                    var keyInfo = ParseKeyInfoToken<TKeyInfo>(jKiToken, postKeyInfoParsingAction);

                    list.Add(keyInfo);
                }
            }
            catch (Exception e)
            {
                D.LogW("Exception throw when ParseKeyInfos: " + e.Message);
            }

            return list;
        }

        /// <summary>
        /// Builds a container with one TObject per element of the objects array in ObjectList.
        /// ObjKeyValueList holds every key value of every object in one flat list, each tagged with
        /// its owner's id by ParseKeyValueToken.
        /// </summary>
        public virtual ObjKeyValueContainer<TObject, TObjKeyValue> ParseObjects<TObject, TObjKeyValue>(
            WaHttpResponse response, Action<TObject, JToken> postObjectParsingAction = null, Action<TObjKeyValue, JToken> postKeyValueParsingAction = null)
            where TObject : IRichedObject, new()
            where TObjKeyValue : IObjKeyValue, new()
        {
            var container = new ObjKeyValueContainer<TObject, TObjKeyValue>();

            try
            {
                var jRoot = response.ParseAsJsToken();

                // A missing processtime leaves DateTimeOffset.MinValue, and a missing fulllist
                // flag reads as false.
                container.ProcessTime = jRoot.GetTokenDateTimeOffset(RichedObjectJson.PROCESS_TIME, DateTimeOffset.MinValue);
                container.IsFullList = jRoot.GetTokenBool(RichedObjectJson.FULL_LIST, false);
                
                var jRootArray = jRoot.SelectToken(RichedObjectJson.ROOT) as JArray;
                
                foreach (var jObjectToken in jRootArray)
                {
                    var id = jObjectToken.GetTokenString(RichedObjectJson.ID);
                    var origin = jObjectToken.GetTokenString(RichedObjectJson.ORIGIN);
                    var location = jObjectToken.GetTokenString(RichedObjectJson.LOCATION);
                    var valid = jObjectToken.GetTokenBool(RichedObjectJson.VALID, false);

                    var jKeyValueArray = jObjectToken.SelectToken(KeyValueJson.ROOT) as JArray;

                    TObject obj;
                    // An object with no key-value array is still added, because the null array is
                    // replaced with an empty one.
                    foreach (var jKeyValueToken in jKeyValueArray ?? new JArray())
                    {
                        var keyValue = ParseKeyValueToken<TObjKeyValue>(jKeyValueToken, id, postKeyValueParsingAction);

                        container.ObjKeyValueList.Add(keyValue);
                    }

                    // LastUpdatedTime comes from the response-wide ProcessTime, so every object in
                    // one response gets the same value.
                    obj = new TObject() {                        
                        Id              = id,
                        Origin          = origin,
                        LocationId      = location,
                        LastUpdatedTime = DateTimeHelper.ParseToWebAccessFormat(container.ProcessTime),
                        Valid           = valid
                    };

                    // The callback runs after the base fields are set and before the object joins
                    // the list, so it can overwrite those fields.
                    if (postObjectParsingAction != null)
                    {
                        postObjectParsingAction(obj, jObjectToken);
                    }

                    container.ObjectList.Add(obj);
                }
            }
            catch (Exception e)
            {
                D.LogW("Exception throw when ParseObjects: " + e.Message);
            }
            
            return container;
        }

        /// <summary>
        /// Returns only the key values of every object, each stamped with its object's id. Unlike
        /// ParseObjects, this method does not substitute an empty array. An object without key
        /// values throws inside the loop, and the caught exception ends parsing with the values
        /// gathered so far.
        /// </summary>
        public virtual List<TObjKeyValue> ParseKeyValuesInObjects<TObjKeyValue>(WaHttpResponse response, Action<TObjKeyValue, JToken> postKeyValueParsingAction = null)
            where TObjKeyValue : IObjKeyValue, new()
        {
            var list = new List<TObjKeyValue>();

            try
            {
                var jRoot = response.ParseAsJsToken();

                var jRootArray = jRoot.SelectToken(RichedObjectJson.ROOT) as JArray;

                foreach (var jObjectToken in jRootArray)
                {
                    var jKeyValueArray = jObjectToken.SelectToken(KeyValueJson.ROOT) as JArray;

                    foreach (var jKeyValueToken in jKeyValueArray)
                    {
                        var keyValue = ParseKeyValueToken<TObjKeyValue>(jKeyValueToken, jObjectToken.GetTokenString(RichedObjectJson.ID), postKeyValueParsingAction);

                        list.Add(keyValue);
                    }
                }
            }
            catch (Exception e)
            {
                D.LogW("Exception throw when ParseKeyValuesInObjects: " + e.Message);
            }

            return list;
        }

        /// <summary>
        /// Copies one key-info element into a new TKeyInfo. The display and line sub-objects are
        /// optional: when either is absent or is not a JSON object, its properties keep what the
        /// parameterless constructor left. A missing readonly reads as true, steppoint as zero,
        /// order as 0, and the other flags as false.
        /// </summary>
        public virtual TKeyInfo ParseKeyInfoToken<TKeyInfo>(JToken jKiToken, Action<TKeyInfo, JToken> postKeyInfoParsingAction = null) where TKeyInfo : IKeyInfo, new()
        {
            var keyInfo = new TKeyInfo();
            keyInfo.Id = jKiToken.GetTokenString(KeyInfoJson.ID);
            keyInfo.Category = jKiToken.GetTokenString(KeyInfoJson.CATEGORY);
            keyInfo.Name = jKiToken.GetTokenString(KeyInfoJson.NAME);
            keyInfo.Group = jKiToken.GetTokenString(KeyInfoJson.GROUP);

            var jDisplayObject = jKiToken.SelectToken(KeyInfoJson.DISPLAY) as JObject;

            if (jDisplayObject != null)
            {
                keyInfo.DisplayCategory = jDisplayObject.GetTokenString(KeyInfoJson.DISPLAY_CATEGORY);
                keyInfo.DisplayGroup = jDisplayObject.GetTokenString(KeyInfoJson.DISPLAY_GROUP);
                keyInfo.DisplayName = jDisplayObject.GetTokenString(KeyInfoJson.DISPLAY_NAME);
                keyInfo.Description = jDisplayObject.GetTokenString(KeyInfoJson.DISPLAY_DESCRIPTION);
            }
            
            keyInfo.KeyIcon = jKiToken.GetTokenString(KeyInfoJson.KEYICON);
            keyInfo.GroupIcon = jKiToken.GetTokenString(KeyInfoJson.GROUPICON);
            keyInfo.CategoryIcon = jKiToken.GetTokenString(KeyInfoJson.CATEGORYICON);
            
            keyInfo.ValueType = jKiToken.GetTokenString(KeyInfoJson.VALUETYPE);
            keyInfo.KeyValueType = jKiToken.GetTokenString(KeyInfoJson.KEYVALUETYPE);
            keyInfo.ReadOnly = jKiToken.GetTokenBool(KeyInfoJson.READONLY, true);
            keyInfo.DefaultValue = jKiToken.GetTokenString(KeyInfoJson.DEFAULTVALUE);
            keyInfo.StepPoint = jKiToken.GetTokenDecimal(KeyInfoJson.STEPPOINT, decimal.Zero);
            keyInfo.Required = jKiToken.GetTokenBool(KeyInfoJson.REQUIRED, false);
            keyInfo.Advanced = jKiToken.GetTokenBool(KeyInfoJson.ADVANCED, false);
            keyInfo.KeyOrder = jKiToken.GetTokenInt(KeyInfoJson.ORDER, 0);
            keyInfo.Parent = jKiToken.GetTokenString(KeyInfoJson.PARENT);
            keyInfo.MultiLine = jKiToken.GetTokenBool(KeyInfoJson.MULTILINE, false);
            
            var jLineObject = jKiToken.SelectToken(KeyInfoJson.LINE) as JObject;

            if (jLineObject != null)
            {
                keyInfo.LineType = jLineObject.GetTokenString(KeyInfoJson.LINE_TYPE);
                keyInfo.LineStyle = jLineObject.GetTokenString(KeyInfoJson.LINE_STYLE);
                keyInfo.LineColor = jLineObject.GetTokenString(KeyInfoJson.LINE_COLOR);
            }

            // The callback runs last, so any value it sets overrides the parsed one.
            if (postKeyInfoParsingAction != null)
            {
                postKeyInfoParsingAction(keyInfo, jKiToken);
            }

            return keyInfo;
        }
        
        /// <summary>
        /// Writes a key info back as a JObject using the same KeyInfoJson names the parser reads.
        /// The display and line sub-objects are attached whatever their contents. The boolean flags
        /// are written as JSON booleans, and StepPoint and KeyOrder as numbers.
        /// </summary>
        public virtual JToken ParseToKeyInfoToken<TKeyInfo>(TKeyInfo keyInfo) where TKeyInfo : IKeyInfo, new()
        {
            var jKeyInfo = new JObject();
            jKeyInfo.AddStringValue(KeyInfoJson.ID, keyInfo.Id, false);
            jKeyInfo.AddStringValue(KeyInfoJson.CATEGORY, keyInfo.Category, false);
            jKeyInfo.AddStringValue(KeyInfoJson.NAME, keyInfo.Name, false);
            jKeyInfo.AddStringValue(KeyInfoJson.GROUP, keyInfo.Group, true);

            var jDisplayObject = new JObject();
            jDisplayObject.AddStringValue(KeyInfoJson.DISPLAY_CATEGORY, keyInfo.DisplayCategory, false);
            jDisplayObject.AddStringValue(KeyInfoJson.DISPLAY_GROUP, keyInfo.DisplayGroup, true);
            jDisplayObject.AddStringValue(KeyInfoJson.DISPLAY_NAME, keyInfo.DisplayName, false);            
            jDisplayObject.AddStringValue(KeyInfoJson.DISPLAY_DESCRIPTION, keyInfo.Description, true);

            jKeyInfo.Add(KeyInfoJson.DISPLAY, jDisplayObject);

            jKeyInfo.AddStringValue(KeyInfoJson.KEYICON, keyInfo.KeyIcon, true);
            jKeyInfo.AddStringValue(KeyInfoJson.GROUPICON, keyInfo.GroupIcon, true);
            jKeyInfo.AddStringValue(KeyInfoJson.CATEGORYICON, keyInfo.CategoryIcon, true);
            jKeyInfo.AddStringValue(KeyInfoJson.VALUETYPE, keyInfo.ValueType, false);
            jKeyInfo.AddStringValue(KeyInfoJson.KEYVALUETYPE, keyInfo.KeyValueType, false);
            jKeyInfo.AddStringValue(KeyInfoJson.PARENT, keyInfo.Parent, false);

            jKeyInfo.Add(KeyInfoJson.MULTILINE, new JValue(keyInfo.MultiLine));
            jKeyInfo.Add(KeyInfoJson.READONLY, new JValue(keyInfo.ReadOnly));
            jKeyInfo.AddStringValue(KeyInfoJson.DEFAULTVALUE, keyInfo.DefaultValue, false);
            jKeyInfo.AddNumericValue(KeyInfoJson.STEPPOINT, keyInfo.StepPoint);

            jKeyInfo.Add(KeyInfoJson.REQUIRED, new JValue(keyInfo.Required));
            jKeyInfo.Add(KeyInfoJson.ADVANCED, new JValue(keyInfo.Advanced));
            jKeyInfo.AddNumericValue(KeyInfoJson.ORDER, keyInfo.KeyOrder);
            
            var jLineObject = new JObject();
            jLineObject.AddStringValue(KeyInfoJson.LINE_TYPE, keyInfo.LineType, false);
            jLineObject.AddStringValue(KeyInfoJson.LINE_STYLE, keyInfo.LineStyle, false);
            jLineObject.AddStringValue(KeyInfoJson.LINE_COLOR, keyInfo.LineColor, false);

            jKeyInfo.Add(KeyInfoJson.LINE, jLineObject);

            return jKeyInfo;
        }

        /// <summary>
        /// Builds one key value for the object objID. When the token has no id, one is formed from
        /// the key-info id and the object id; for example, keyinfo "temp" on object "dev1" gives
        /// the id "temp.dev1".
        /// </summary>
        public virtual TObjKeyValue ParseKeyValueToken<TObjKeyValue>(JToken jKvToken, string objID, Action<TObjKeyValue, JToken> postKeyValueParsingAction = null) where TObjKeyValue : IObjKeyValue, new()
        {
            var kvId = jKvToken.GetTokenString(KeyValueJson.ID);
            var kiId = jKvToken.GetTokenString(KeyValueJson.KEYINFO);
            
            var keyValue = new TObjKeyValue();

            if (string.IsNullOrEmpty(kvId))
            {
                keyValue.Id = string.Format("{0}.{1}", kiId, objID);
            }
            else
            {
                keyValue.Id = kvId;
            }

            keyValue.ObjId = objID;
            keyValue.KeyInfoId = kiId;

            // Display, value, precision, type, unit and read-only data sit inside the nested
            // actual object. If that object is missing, these fields keep the constructor
            // defaults, including ReadOnlyFlag.
            var jActual = jKvToken.SelectToken(KeyValueJson.ACTUAL) as JObject;

            if (jActual != null)
            {
                keyValue.Display = jActual.GetTokenString(KeyValueJson.ACTUAL_DISPLAY);
                keyValue.Value = jActual.GetTokenString(KeyValueJson.ACTUAL_VALUE);
                keyValue.Precision = jActual.GetTokenInt(KeyValueJson.ACTUAL_PRECISION, 0);
                keyValue.TypeDescriptor = jActual.GetTokenString(KeyValueJson.ACTUAL_TYPE_DESC);
                keyValue.UnitId = jActual.GetTokenString(KeyValueJson.ACTUAL_UNIT);
                
                // ReadOnlyFlag is a three-way code: 0 when readonly is missing, empty or not a
                // boolean; 1 when it parses as true; 2 when it parses as false. bool.TryParse
                // ignores case, so "True" gives 1, while "yes" gives 0.
                var readOnly = jActual.GetTokenString(KeyValueJson.READONLY);

                if (string.IsNullOrEmpty(readOnly))
                {
                    keyValue.ReadOnlyFlag = 0;
                }
                else
                {
                    var readOrWrite = false;
                    if (bool.TryParse(readOnly, out readOrWrite))
                    {
                        if (readOrWrite)
                        {
                            keyValue.ReadOnlyFlag = 1;
                        }
                        else
                        {
                            keyValue.ReadOnlyFlag = 2;
                        }
                    }
                    else
                    {
                        keyValue.ReadOnlyFlag = 0;
                    }
                }
            }

            // Without a timestamp, the current local time in DateTimeHelper's web-access format is
            // used, so the result depends on when parsing runs.
            keyValue.TimeStamp = jKvToken.GetTokenString(KeyValueJson.TIMESTAMP,      DateTimeHelper.ParseToWebAccessFormat(DateTime.Now));
            keyValue.Description = jKvToken.GetTokenString(KeyValueJson.DESCRIPTION);
            keyValue.Icon = jKvToken.GetTokenString(KeyValueJson.ICON);
            keyValue.Color = jKvToken.GetTokenString(KeyValueJson.COLOR);
            keyValue.Min = jKvToken.GetTokenString(KeyValueJson.MIN);
            keyValue.Max = jKvToken.GetTokenString(KeyValueJson.MAX);
            
            // NodeType and NodeParent become empty strings, not null, when nodetype is absent, so
            // ParseToObjKeyValueToken leaves out the nodetype object for such values.
            var jNodeType = jKvToken.SelectToken(KeyValueJson.NODETYPE) as JObject;

            if (jNodeType != null)
            {
                keyValue.NodeType = jNodeType.GetTokenString(KeyValueJson.NODETYPE_TYPE);
                keyValue.NodeParent = jNodeType.GetTokenString(KeyValueJson.NODETYPE_PARENT);
            }
            else
            {
                keyValue.NodeType = string.Empty;
                keyValue.NodeParent = string.Empty;
            }

            if (postKeyValueParsingAction != null)
            {
                postKeyValueParsingAction(keyValue, jKvToken);
            }

            return keyValue;
        }

        /// <summary>
        /// Writes a key value back to JSON; valueType decides how value, precision, min and max are
        /// encoded. With fullInfo false, only id, keyinfo, the actual object and timestamp are
        /// written.
        /// </summary>
        public virtual JToken ParseToObjKeyValueToken<TObjKeyValue>(TObjKeyValue keyValue, ValueDataType valueType, bool fullInfo = true) where TObjKeyValue : IObjKeyValue, new()
        {
            var jKeyValue = new JObject();
            jKeyValue.AddStringValue(KeyValueJson.ID, keyValue.Id, false);
            jKeyValue.AddStringValue(KeyValueJson.KEYINFO, keyValue.KeyInfoId, false);            
                        
            var jActual = new JObject();
            jActual.AddStringValue(KeyValueJson.ACTUAL_DISPLAY, keyValue.Display, false);

            // Numeric and Enum values are written as numbers, Boolean values as booleans, and
            // every other type as a string.
            if (valueType == ValueDataType.Numeric || valueType == ValueDataType.Enum)
            {
                jActual.AddNumericValue(KeyValueJson.ACTUAL_VALUE, keyValue.Value);
            }
            else if (valueType == ValueDataType.Boolean)
            {
                jActual.AddBooleanValue(KeyValueJson.ACTUAL_VALUE, keyValue.Value);
            }
            else
            {
                jActual.AddStringValue(KeyValueJson.ACTUAL_VALUE, keyValue.Value, false);
            }

            // string.Format turns a null UnitId into an empty string before it is written.
            jActual.AddStringValue(KeyValueJson.ACTUAL_UNIT, string.Format("{0}", keyValue.UnitId), true);

            // Precision is written only for the Invalid and Numeric types, the same pair that gets
            // numeric min and max below.
            if (valueType == ValueDataType.Invalid || valueType == ValueDataType.Numeric)
            {
                jActual.AddNumericValue(KeyValueJson.ACTUAL_PRECISION, keyValue.Precision);
            }

            jActual.AddStringValue(KeyValueJson.ACTUAL_TYPE_DESC, keyValue.TypeDescriptor, true);

            jKeyValue.Add(KeyValueJson.ACTUAL, jActual);
            jKeyValue.AddStringValue(KeyValueJson.TIMESTAMP, keyValue.TimeStamp, false);

            if (fullInfo)
            {                
                jKeyValue.AddStringValue(KeyValueJson.DESCRIPTION, keyValue.Description, true);
                jKeyValue.AddStringValue(KeyValueJson.ICON, keyValue.Icon, true);
                jKeyValue.AddStringValue(KeyValueJson.COLOR, keyValue.Color, true);

                if (valueType == ValueDataType.Numeric || valueType == ValueDataType.Invalid)
                {
                    jKeyValue.AddNumericValue(KeyValueJson.MIN, keyValue.Min);
                    jKeyValue.AddNumericValue(KeyValueJson.MAX, keyValue.Max);
                }
                else
                {
                    jKeyValue.AddStringValue(KeyValueJson.MIN, keyValue.Min, true);
                    jKeyValue.AddStringValue(KeyValueJson.MAX, keyValue.Max, true);
                }

                // Only a non-empty NodeType emits the nodetype object, matching the empty strings
                // ParseKeyValueToken sets when it is absent.
                if (!string.IsNullOrEmpty(keyValue.NodeType))
                {
                    var jNodeType = new JObject();
                    jNodeType.AddStringValue(KeyValueJson.NODETYPE_TYPE, keyValue.NodeType, false);
                    jNodeType.AddStringValue(KeyValueJson.NODETYPE_PARENT, keyValue.NodeParent, false);
                    
                    jKeyValue.Add(KeyValueJson.NODETYPE, jNodeType);
                }

                // The read-only flag goes into jActual, where ParseKeyValueToken reads it. Flag 0
                // writes nothing and so parses back as 0, and the flag is written only when
                // fullInfo is true.
                if (keyValue.ReadOnlyFlag == 1)
                {
                    jActual.Add(KeyValueJson.READONLY, new JValue(true));
                }
                else if (keyValue.ReadOnlyFlag == 2)
                {
                    jActual.Add(KeyValueJson.READONLY, new JValue(false));
                }
            }            

            return jKeyValue;
        }
    }

    /// <summary>
    /// Property names read by ParseObjects and ParseKeyValuesInObjects for the objects response and
    /// each object in it.
    /// </summary>
    public class RichedObjectJson
    {
        public static readonly string PROCESS_TIME = "processtime";
        public static readonly string FULL_LIST = "fulllist";

        public static readonly string ROOT = "objects";
        public static readonly string ID = "id";
        public static readonly string ORIGIN = "origin";
        public static readonly string LOCATION = "location";
        public static readonly string VALID = "valid";
    }
}
