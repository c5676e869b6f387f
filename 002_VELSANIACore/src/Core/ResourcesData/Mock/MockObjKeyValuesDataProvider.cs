/*
 * Builds mock JSON responses that describe objects and their key-values, per location, from static
 * JSON data read through MockDataJsonReader. GenerateObjects reads key-info value types from
 * KeyInfoPlugin/KeyInfoModule and narrows them by the category and name criteria. It then builds
 * one template MockObjKeyValue per matching item of Plugin/Module, loads the per-location
 * settings, and emits mCountPerLocation objects for each selected location. Each object carries
 * every template serialized with that object's id and append number. GetSettings must run before
 * locations are filtered, because the include flags and the count are only set there. Plugin must
 * be assigned before generating, because its setter also fills KeyInfoPlugin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Helper;
using Common.Util;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core.ResourcesData.Parser.V2;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Core.ResourcesData.Mock
{
    /// <summary>
    /// Each search array left null disables that filter. An empty array matches nothing: with
    /// mCategories empty, the Any check never passes, so every key-value is dropped. With
    /// mLocations empty, no location is searched and the response root is an empty array.
    /// </summary>
    public class MockObjKeyValuesDataProvider : BaseMockDataProvider
    {
        // Origin, Locations, and Kvs Categories/Names are the search criteria
        protected string mOrigin;
        protected string[] mCategories;
        protected string[] mNames;
        protected string[] mLocations;
        /// <summary>
        /// Compared against the string form of each object's sequential append index (for example
        /// "1", "2"), not against location or key-info ids.
        /// </summary>
        protected string[] mIds;

        // Settings
        protected int mCountPerLocation;
        /// <summary>
        /// These flags stay false, and mCountPerLocation stays 0, until GetSettings succeeds.
        /// Before that, IsLocationIncluded rejects every type and no objects are generated.
        /// </summary>
        protected bool mIncludeFarm;
        protected bool mIncludeHouse;
        protected bool mIncludeSection;
        protected bool mIncludePen;
        protected bool mIncludeRear;
        protected bool mIncludeFront;
        /// <summary>
        /// When set, each entry of mLocations is expanded through GetAllChildLocations instead of
        /// being looked up directly by Guid.
        /// </summary>
        protected bool mIncludeChildLocation;

        private string mPlugin;

        /// <summary>
        /// Raised once per kept template in GetTemplateKeyValues, after the date adjustment and
        /// before the template is stored. Any change a handler makes appears in every object
        /// generated from that template.
        /// </summary>
        public event Action<MockObjKeyValue> OnPostGenerateObjKeyValue;

        public string Plugin
        {
            get { return mPlugin; }
            // Assigning Plugin also overwrites KeyInfoPlugin. To read key infos from a different
            // plugin, set KeyInfoPlugin after Plugin.
            set
            {
                mPlugin = value;
                KeyInfoPlugin = mPlugin;
            }
        }
        public string Module { get; set; }
        public string KeyInfoPlugin { get; set; }
        public string KeyInfoModule { get; set; }

        /// <summary>
        /// Only the module names get defaults here. Plugin and KeyInfoPlugin stay unset until
        /// assigned, and every data lookup depends on them.
        /// </summary>
        public MockObjKeyValuesDataProvider(string origin, string[] categories, string[] names, string[] locations, string[] ids)
        {
            KeyInfoModule = "keyinfos";
            Module = "objects";

            mOrigin = origin;
            mCategories = categories;
            mNames = names;
            mLocations = locations;
            mIds = ids;
        }

        /// <summary>
        /// Has the same three root fields as GenerateObjects, with an empty root array, so callers
        /// can parse both shapes the same way.
        /// </summary>
        public string GetEmptyObjKeyValues()
        {
            var rtn = new JObject();
            rtn.Add(RichedObjectJson.PROCESS_TIME, DateTimeHelper.ParseToWebAccessFormat(DateTimeOffset.Now));
            rtn.Add(RichedObjectJson.FULL_LIST, false);
            rtn.Add(RichedObjectJson.ROOT, new JArray());
            return rtn.ToString();
        }

        public string GetObjKeyValues()
        {
            var rtn = GenerateObjects();
            return rtn.ToString();
        }

        /// <summary>
        /// The template list is built once and shared by every generated object. Each object
        /// serializes the templates immediately with its own id, so the shared templates' later
        /// mutation does not leak between objects.
        /// </summary>
        public JObject GenerateObjects()
        {
            // Get KeyInfos and Value Types
            var keyInfosValueTypeList = GetKeyInfosValueType();

            // Filter by category search criteria
            keyInfosValueTypeList = FilterByCategory(keyInfosValueTypeList);

            // Filter by names search criteria
            keyInfosValueTypeList = FilterByName(keyInfosValueTypeList);

            // Get the template KVs based on search criteria
            var templateKeyValues = GetTemplateKeyValues(keyInfosValueTypeList);

            // Get the location mock data generation settings (example: number of objects per location)
            GetSettings();

            // locations is the full list in helper order. That order decides which sequential ids
            // each location's objects receive.
            var locationHelper = new LocationDataHelper();

            // Get all locations
            var locations = locationHelper.GetFullLocationList();

            var jObjects = new JArray();
            // Passed by ref into GenerateObjectsByLocation, so it keeps counting across locations.
            // With count 3 and included locations A then B, A gets ids 1–3 and B gets 4–6.
            var appendIndex = 1;

            // Generate object per location
            if (mLocations != null)   // generate objects by locations search criteria
            {
                // Filter location by category: Farm, House, Section, Pen, Rear, Front
                var includedLocations = new List<LocationsCacheTable>();
                foreach (var l in locations)
                {
                    // includedLocations keeps helper order and is used both for the direct Guid
                    // lookup and for the id offset computed further down.
                    if(IsLocationIncluded(l.Type))
                    {
                        includedLocations.Add(l);
                    }
                }

                var searchedLocations = new List<LocationsCacheTable>();

                // In this branch the requested ids are only used as roots for
                // GetAllChildLocations. Results pass only the type filter, so a root is not
                // required to match includedLocations itself.
                if (mIncludeChildLocation)
                {
                    // Get child location
                    var childLocations = new List<LocationsCacheTable>();
                    foreach (var location in mLocations)
                    {
                        // Get child location for each location
                        childLocations.AddRange(locationHelper.GetAllChildLocations(locations, location, true));
                    }

                    // Select distinct child locations
                    childLocations = childLocations.Distinct().ToList();

                    // Filter location by category: Farm, House, Section, Pen, Rear, Front
                    foreach (var childLoc in childLocations)
                    {
                        if (IsLocationIncluded(childLoc.Type))
                        {
                            searchedLocations.Add(childLoc);
                        }
                    }
                }
                else
                {
                    // Find the location info based on locationid criteria
                    foreach (var locationId in mLocations)
                    {
                        // Ids with no match, or whose location type is excluded, are skipped
                        // silently. A repeated id adds the location twice, so its objects are
                        // emitted twice with the same ids.
                        var foundLoc = includedLocations.FirstOrDefault(i => i.Guid == locationId);
                        if (foundLoc != null)
                        {
                            searchedLocations.Add(foundLoc);
                        }
                    }
                }

                // Check if need to search by origin
                if (!string.IsNullOrEmpty(mOrigin))
                {
                    // Origin is applied after the locations are chosen, so it narrows the searched
                    // set but does not affect includedLocations or the id offsets.
                    searchedLocations = searchedLocations.Where(i => i.Origin == mOrigin).ToList();
                }

                foreach (var loc in searchedLocations)
                {
                    // The offset comes from the location's position among all included locations,
                    // so its ids match what the all-locations branch gives it when no origin
                    // filter skips earlier ones. Example: index 2 with count 3 gives appendIndex
                    // 7, so ids 7–9. If the location is not found, numbering continues from the
                    // previous location.
                    var foundLocIndex = includedLocations.FindIndex(i => i.Guid == loc.Guid);
                    if (foundLocIndex >= 0)
                    {
                        appendIndex = foundLocIndex * mCountPerLocation + 1;
                    }

                    // Get objects per location
                    var objects = GenerateObjectsByLocation(loc.Origin, loc.Guid, templateKeyValues, ref appendIndex);

                    foreach (var obj in objects)
                    {
                        // Append to object list
                        jObjects.Add(obj);
                    }
                }
            }
            else // generate objects by all locations
            {
                // Ids run on across accepted locations only. Locations skipped by type or origin
                // consume no ids, so an origin filter can shift the numbers relative to the
                // unfiltered run.
                foreach (var loc in locations)
                {
                    // Filter location by category: Farm, House, Section, Pen, Rear, Front
                    if (IsLocationIncluded(loc.Type) == false)
                    {
                        continue;
                    }

                    if (!string.IsNullOrEmpty(mOrigin))
                    {
                        // Check if the object origin is included
                        if (loc.Origin != mOrigin)
                        {
                            continue;
                        }
                    }

                    // Get objects per location
                    var objects = GenerateObjectsByLocation(loc.Origin, loc.Guid, templateKeyValues, ref appendIndex);

                    foreach (var obj in objects)
                    {
                        // Append to object list
                        jObjects.Add(obj);
                    }
                }
            }

            // The Jobject for All Objects
            var rtn = new JObject();
            // Stamped with the time the whole list is finished. Each key-value also carries its
            // own timestamp taken as it is serialized.
            rtn.Add(RichedObjectJson.PROCESS_TIME, DateTimeHelper.ParseToWebAccessFormat(DateTimeOffset.Now));
            rtn.Add(RichedObjectJson.FULL_LIST, false);
            rtn.Add(RichedObjectJson.ROOT, jObjects);

            return rtn;
        }

        /// <summary>
        /// Uses the same key-info and template steps as GenerateObjects but never calls
        /// GetSettings. It also ignores the location, origin and id criteria, and takes origin,
        /// location and id straight from obj. The single object is wrapped in the same root shape
        /// as a list response.
        /// </summary>
        public JObject GenerateSingleObject(IRichedObject obj)
        {
            // Get KeyInfos and Value Types
            var keyInfosValueTypeList = GetKeyInfosValueType();

            // Filter by category search criteria
            keyInfosValueTypeList = FilterByCategory(keyInfosValueTypeList);

            // Filter by names search criteria
            keyInfosValueTypeList = FilterByName(keyInfosValueTypeList);

            // Get the template KVs based on search criteria
            var templateKeyValues = GetTemplateKeyValues(keyInfosValueTypeList);

            // Key-values here always get append number 1, whatever obj.Id is.
            var jObj = GenerateObjectById(obj.Origin, obj.LocationId, obj.Id, templateKeyValues);

            var objects = new JArray();
            objects.Add(jObj);

            // The Jobject for All Objects
            var rtn = new JObject();
            rtn.Add(RichedObjectJson.PROCESS_TIME, DateTimeHelper.ParseToWebAccessFormat(DateTimeOffset.Now));
            rtn.Add(RichedObjectJson.FULL_LIST, false);
            rtn.Add(RichedObjectJson.ROOT, objects);

            return rtn;
        }

        /// <summary>
        /// Runs exactly mCountPerLocation slots and returns an empty list when the count is 0.
        /// appendIndex advances on every slot, even one rejected by mIds, so ids stay tied to slot
        /// positions. Example: count 2, appendIndex 5, mIds {"6"} emits only object "6" and returns
        /// with appendIndex 7.
        /// </summary>
        protected List<JObject> GenerateObjectsByLocation(string origin, 
                                                          string locationId, 
                                                          List<MockObjKeyValue> templateKeyValues, 
                                                          ref int appendIndex)
        {
            var objList = new List<JObject>();

            // Generate the objects of this location and added to object lists
            for (int j = 0; j < this.mCountPerLocation; j++)
            {
                var validObj = true;

                // check if need to search by Ids
                if (mIds != null)
                {
                    // Check if append index was included in search criteria Ids
                    if (!mIds.Contains(appendIndex.ToString()))
                    {
                        validObj = false;
                    }
                }

                if (validObj)
                {
                    var objId = appendIndex.ToString();

                    var obj = new JObject();
                    obj.Add(RichedObjectJson.ID, objId);
                    obj.Add(RichedObjectJson.ORIGIN, origin);
                    obj.Add(RichedObjectJson.LOCATION, locationId);
                    obj.Add(RichedObjectJson.VALID, true);

                    // Append template kvs to object kvs root
                    var kvs = new JArray();
                    foreach (var kv in templateKeyValues)
                    {
                        // ToJtoken writes appendIndex and objId into the shared template before
                        // serializing. The JSON is produced on the spot, so each object captures
                        // its own numbers even though the template is reused.
                        kvs.Add(kv.ToJtoken(appendIndex, objId));
                    }

                    // Copy kvs root to object json root
                    obj.Add(KeyValueJson.ROOT, kvs);

                    objList.Add(obj);
                }

                // Update append index
                appendIndex += 1;
            }

            return objList;
        }

        /// <summary>
        /// Builds one object in the same layout as GenerateObjectsByLocation, with append number
        /// fixed at 1.
        /// </summary>
        protected JObject GenerateObjectById(string origin, string locationId, string objId, List<MockObjKeyValue> templateKeyValues)
        {
            var obj = new JObject();
            obj.Add(RichedObjectJson.ID, objId);
            obj.Add(RichedObjectJson.ORIGIN, origin);
            obj.Add(RichedObjectJson.LOCATION, locationId);
            obj.Add(RichedObjectJson.VALID, true);

            // Append template kvs to object kvs root
            var kvs = new JArray();
            foreach (var kv in templateKeyValues)
            {
                kvs.Add(kv.ToJtoken(1, objId));
            }

            // Copy kvs root to object json root
            obj.Add(KeyValueJson.ROOT, kvs);

            return obj;
        }

        /// <summary>
        /// Maps "category/name" to the parsed value type; for example, category A and name B become
        /// key "A/B". Items missing either part are skipped. Dictionary.Add throws if two items
        /// share a category and name. Returns null when the static data or its "items" token is
        /// missing.
        /// </summary>
        protected Dictionary<string, ValueDataType> GetKeyInfosValueType()
        {
            var jsonReader = new MockDataJsonReader();
            var rtn = jsonReader.GetStaticValuesToken(KeyInfoPlugin, KeyInfoModule);
            if (rtn == null)
            {
                D.LogW(string.Format("Failed to get static values token: {0}, {1}", KeyInfoPlugin, KeyInfoModule));
                return null;
            }

            // Get all KeyValue items
            var jtokenItems = rtn.SelectToken("items");
            if (jtokenItems == null)
            {
                D.LogW(string.Format("Failed to get static values items token: {0}, {1}", KeyInfoPlugin, KeyInfoModule));
                return null;
            }

            var keyInfosValueTypeList = new Dictionary<string, ValueDataType>();

            // Loop the kvs list
            foreach (var jValue in jtokenItems)
            {
                // Get the keyval name
                var category = jValue.GetTokenString("category", "");
                var name = jValue.GetTokenString("name", "");
                if (string.IsNullOrEmpty(category) || string.IsNullOrEmpty(name))
                {
                    continue;
                }

                var valueType = jValue.GetTokenString("valuetype", "");
                var type = KeyValueDataHelper.GetKeyValueDataType(valueType);
                keyInfosValueTypeList.Add($"{category}/{name}", type);
            }

            return keyInfosValueTypeList;
        }

        /// <summary>
        /// The category is the text before the first '/', compared with exact, case-sensitive
        /// equality. With mCategories null, the same dictionary instance is returned unchanged.
        /// </summary>
        protected Dictionary<string, ValueDataType> FilterByCategory(Dictionary<string, ValueDataType> fullList)
        {
            if (mCategories != null)
            {
                var filteredKVs = new Dictionary<string, ValueDataType>();
                foreach (var kvp in fullList)
                {
                    var key = kvp.Key;
                    var value = kvp.Value;

                    if (!string.IsNullOrEmpty(key))
                    {
                        var keys = key.Split('/');
                        var category = keys[0];

                        // Check of category is included
                        if (mCategories.Any(i => i == category))
                        {
                            filteredKVs.Add(key, value);
                        }
                    }
                }
                return filteredKVs;
            }

            return fullList;
        }

        /// <summary>
        /// Only the second '/' segment is compared, so key "A/B/C" is matched by name "B". Keys
        /// without a '/' never pass while a name filter is active.
        /// </summary>
        protected Dictionary<string, ValueDataType> FilterByName(Dictionary<string, ValueDataType> fullList)
        {
            if (mNames != null)
            {
                var filteredKVs = new Dictionary<string, ValueDataType>();
                foreach (var kvp in fullList)
                {
                    var key = kvp.Key;
                    var value = kvp.Value;

                    if (!string.IsNullOrEmpty(key))
                    {
                        var keys = key.Split('/');
                        if (keys.Length > 1)
                        {
                            var name = keys[1];

                            // Check of name is included
                            if (mNames.Any(i => i == name))
                            {
                                filteredKVs.Add(key, value);
                            }
                        }                        
                    }
                }
                return filteredKVs;
            }

            return fullList;
        }

        /// <summary>
        /// Walks the Plugin/Module items in file order and keeps only those whose keyinfo is a key
        /// of the filtered dictionary. That dictionary decides both which key-values appear and how
        /// their dates are adjusted. Returns null if the translations, the static values or their
        /// "items" token cannot be read.
        /// </summary>
        protected List<MockObjKeyValue> GetTemplateKeyValues(Dictionary<string, ValueDataType> keyInfosValueTypeList)
        {
            var templateKeyValues = new List<MockObjKeyValue>();

            var jsonReader = new MockDataJsonReader();
            var translation = GetTranslationsMap(Plugin, Module);
            if (translation == null)
            {
                D.LogW(string.Format("Failed to get translations map: {0}, {1}", Plugin, Module));
                return null;
            }

            var objValues = jsonReader.GetStaticValuesToken(Plugin, Module);
            if (objValues == null)
            {
                D.LogW(string.Format("Failed to get static values token: {0}, {1}", Plugin, Module));
                return null;
            }

            // Get all KeyValue items
            var jtokenItems = objValues.SelectToken("items");
            if (jtokenItems == null)
            {
                D.LogW(string.Format("Failed to get static values items token: {0}, {1}", Plugin, Module));
                return null;
            }

            // Loop the kvs list
            foreach (var jValue in jtokenItems)
            {
                // Get the keyval name
                var keyinfo = jValue.GetTokenString("keyinfo", "");
                // The template is built for every item, including those discarded just below when
                // their keyinfo is not in the filtered list.
                var obj = GetMockKv(jValue, keyinfo, translation);

                if (keyInfosValueTypeList.ContainsKey(keyinfo))
                {
                    // Adjust date and time
                    switch (keyInfosValueTypeList[keyinfo])
                    {
                        case ValueDataType.Datetime:
                            AdjustDateTimeTypeKeyValue(obj);
                            break;
                        case ValueDataType.Date:
                            AdjustDateTypeKeyValue(obj);
                            break;
                        case ValueDataType.String:
                        case ValueDataType.Numeric:
                        case ValueDataType.Boolean:
                        case ValueDataType.Enum:
                        case ValueDataType.Object:
                        default:
                            break;
                    }

                    // Trigger customization
                    OnPostGenerateObjKeyValue?.Invoke(obj);

                    templateKeyValues.Add(obj);
                }
            }

            return templateKeyValues;
        }

        /// <summary>
        /// Copies one item's fields into a new template. Texts come either from the translation
        /// map, under keys built from keyinfo, or from the raw item, depending on
        /// "translationdisplay".
        /// </summary>
        private MockObjKeyValue GetMockKv(JToken jValue, string keyinfo, Dictionary<string, string> translationMap)
        {
            var mockKv = new MockObjKeyValue();

            mockKv.KeyInfo = keyinfo;

            // min, max, icon
            mockKv.Min           = jValue.GetTokenString("min");
            mockKv.Max           = jValue.GetTokenString("max");
            mockKv.Icon          = jValue.GetTokenString("icon");
            mockKv.Color         = jValue.GetTokenString("color");

            // description 
            if (translationMap.ContainsKey(keyinfo + "@description"))
            {
                mockKv.Description = translationMap[keyinfo + "@description"];
            }

            // nodetype
            mockKv.NodeType.Type      = jValue.GetTokenString("nodetype");
            mockKv.NodeType.Parent    = jValue.GetTokenString("nodeparent");

            // precision
            mockKv.Actual.Precision = jValue.GetTokenInt("precision", 0);
           
            // type descriptor
            mockKv.Actual.TypeDescriptor = jValue.GetTokenString("typedescriptor");

            // isreadonly
            mockKv.Actual.IsReadOnly = jValue.GetTokenString("isreadonly");

            // Unit
            mockKv.Actual.Unit = jValue.GetTokenString("unit");

            // Check if need to generate translation display
            var displayTranslation = jValue.GetTokenBool("translationdisplay", false);
            // Only a count of exactly 1 fills Display, and only a count above 1 fills Displays. A
            // count of 0 or below leaves both unset.
            var displayCount = jValue.GetTokenInt("display_count", 1);

            if (displayTranslation)
            {
                // display
                if (displayCount == 1)
                {
                    var transKey = keyinfo + "@display";
                    if (translationMap.ContainsKey(transKey))
                    {
                        mockKv.Actual.Display = translationMap[transKey];
                    }
                }
                else if (displayCount > 1)
                {
                    // displays
                    mockKv.Actual.Displays = new List<string>();
                    // With display_count 3, keys keyinfo@displays@0, @1 and @2 are tried. Missing
                    // keys are skipped, so Displays can end up shorter than the count.
                    for (int k = 0; k < displayCount; k++)
                    {
                        // {key name}@displays@{index}
                        var transKey = keyinfo + "@displays@" + k.ToString();
                        if (translationMap.ContainsKey(transKey))
                        {
                            mockKv.Actual.Displays.Add(translationMap[transKey]);
                        }
                    }
                }
            }
            else  // not using translation, using raw data
            {
                // display
                if (displayCount == 1)
                {
                    var actualDisplay = jValue.GetTokenString("display");
                    mockKv.Actual.Display = actualDisplay;
                }
                else if (displayCount > 1)
                {
                    // displays
                    var jtokenDisplays = jValue.SelectToken("displays");
                    // When "displays" is absent, Displays stays unset even though display_count is
                    // above 1.
                    if (jtokenDisplays != null)
                    {
                        mockKv.Actual.Displays = new List<string>();
                        foreach (var jv in jtokenDisplays)
                        {
                            mockKv.Actual.Displays.Add(jv.ToString());
                        }
                    }
                }
            }

            // Value as Null
            mockKv.Actual.ValueAsNull = jValue.GetTokenBool("valueasnull", false);
            // When valueasnull is true, Value is never read, so any "value" in the item is
            // ignored.
            if (!mockKv.Actual.ValueAsNull)
            {
                mockKv.Actual.Value = jValue.GetTokenString("value");
            }

            // values
            var jtokenValues = jValue.SelectToken("values");
            if (jtokenValues != null)
            {
                mockKv.Actual.Values = new List<string>();
                foreach (var jv in jtokenValues)
                {
                    mockKv.Actual.Values.Add(jv.ToString());
                }
            }

            // value adjustment
            mockKv.Actual.ValueAdjustment = jValue.GetTokenInt("valueadjustment", 0);

            // appended number
            mockKv.Actual.Append = jValue.GetTokenBool("append", false);

            // padding left with 0
            mockKv.Actual.AppendNumber = jValue.GetTokenInt("appendnumber", 0);
            // AppendNumber read here is overwritten by MockObjKeyValue.ToJtoken each time the
            // template is serialized.
            mockKv.Actual.PadLeftWidth = jValue.GetTokenInt("padleftwidth", 0);
            mockKv.Actual.PadLeftChar = jValue.GetTokenString("padleftchar", "0");


            // presetvalue
            var jtokenpresetvalue = jValue.SelectToken("presetvalue");
            if (jtokenpresetvalue != null)
            {
                mockKv.Actual.PresetValue = new List<string>();
                foreach (var jv in jtokenpresetvalue)
                {
                    mockKv.Actual.PresetValue.Add(jv.ToString());
                }
            }

            return mockKv;
        }

        /// <summary>
        /// On a missing settings token it returns without touching the fields, so the previous
        /// values stay in force. On a fresh instance that means count 0 and every location type
        /// excluded.
        /// </summary>
        protected void GetSettings()
        {
            var jsonReader = new MockDataJsonReader();
            var settings = jsonReader.GetSettingsToken(Plugin, Module);
            if (settings == null)
            {
                D.LogW(string.Format("Failed to get settings token: {0}, {1}", Plugin, Module));
                return;
            }

            // A missing "count" yields 0, and then no location produces any objects.
            this.mCountPerLocation = settings.GetTokenInt("count", 0);
            this.mIncludeFarm = settings.GetTokenBool("include_farm", false);
            this.mIncludeHouse = settings.GetTokenBool("include_house", false);
            this.mIncludeSection = settings.GetTokenBool("include_section", false);
            this.mIncludePen = settings.GetTokenBool("include_pen", false);
            this.mIncludeRear = settings.GetTokenBool("include_rear", false);
            this.mIncludeFront = settings.GetTokenBool("include_front", false);
            this.mIncludeChildLocation = settings.GetTokenBool("include_child_location", false);
        }

        /// <summary>
        /// A Display of exactly "now" becomes the current time shifted by ValueAdjustment days, and
        /// Value is set to the same text. Displays is rebuilt from its "now" entries only, so any
        /// other entry is not carried into the new list.
        /// </summary>
        protected void AdjustDateTimeTypeKeyValue(MockObjKeyValue kv)
        {
            if (kv.Actual.Display != null)
            {
                if (kv.Actual.Display == "now")
                {
                    kv.Actual.Display = DateTimeHelper.ParseToWebAccessFormat(DateTimeOffset.Now.AddDays(kv.Actual.ValueAdjustment));
                    kv.Actual.Value = kv.Actual.Display;
                }
            }

            if (kv.Actual.Displays != null)
            {
                var temp = new List<string>();
                foreach (var d in kv.Actual.Displays)
                {
                    if (d.StartsWith("now"))
                    {
                        // check if format is "now@1"
                        var splitted = d.Split('@');
                        // ValueAdjustment is the default shift for a plain "now". A suffix
                        // overrides it: "now@-2" gives two days back. A suffix that fails to parse
                        // sets addDays to 0, because int.TryParse zeroes its out value on failure.
                        int addDays = kv.Actual.ValueAdjustment;
                        if (splitted.Length > 1)
                        {
                            int.TryParse(splitted[1], out addDays);
                        }

                        var displayNow = DateTimeHelper.ParseToWebAccessFormat(DateTimeOffset.Now.AddDays(addDays));
                        temp.Add(displayNow);
                    }
                }
                kv.Actual.Displays = temp;
            }
        }

        /// <summary>
        /// Runs the same steps as AdjustDateTimeTypeKeyValue with the same formatter. The result
        /// still contains the time of day; nothing here reduces it to a date.
        /// </summary>
        protected void AdjustDateTypeKeyValue(MockObjKeyValue kv)
        {
            if (kv.Actual.Display != null)
            {
                if (kv.Actual.Display == "now")
                {
                    kv.Actual.Display = DateTimeHelper.ParseToWebAccessFormat(DateTimeOffset.Now.AddDays(kv.Actual.ValueAdjustment));
                    kv.Actual.Value = kv.Actual.Display;
                }
            }

            if (kv.Actual.Displays != null)
            {
                var temp = new List<string>();
                foreach (var d in kv.Actual.Displays)
                {
                    if (d.StartsWith("now"))
                    {
                        // check if format is "now@1"
                        var splitted = d.Split('@');
                        // As in the date-time version, "now@1" gives one day ahead, plain "now"
                        // uses ValueAdjustment, and an unparsable suffix gives 0.
                        int addDays = kv.Actual.ValueAdjustment;
                        if (splitted.Length > 1)
                        {
                            int.TryParse(splitted[1], out addDays);
                        }

                        var displayNow = DateTimeHelper.ParseToWebAccessFormat(DateTimeOffset.Now.AddDays(addDays));
                        temp.Add(displayNow);
                    }
                }
                kv.Actual.Displays = temp;
            }
        }

        /// <summary>
        /// Matches type names exactly and case-sensitively. A null or unknown type falls to default
        /// and is excluded.
        /// </summary>
        protected bool IsLocationIncluded(string locationType)
        {
            var rtn = false;

            switch (locationType)
            {
                case "Farm":
                    rtn = mIncludeFarm;
                    break;
                case "House":
                    rtn = mIncludeHouse;
                    break;
                case "Section":
                    rtn = mIncludeSection;
                    break;
                case "Pen":
                    rtn = mIncludePen;
                    break;
                case "Rear":
                    rtn = mIncludeRear;
                    break;
                case "Front":
                    rtn = mIncludeFront;
                    break;
                default:
                    rtn = false;
                    break;
            }

            return rtn;
        }
    }

    /// <summary>
    /// Template for one key-value. It is filled once from the static data and re-serialized for
    /// every generated object.
    /// </summary>
    public class MockObjKeyValue
    {
        public string KeyInfo { get; set; }

        public MockObjKeyValueActual2 Actual { get; set; }

        public string Description { get; set; }
        public string Color { get; set; }
        public string Icon { get; set; }
        public string Min { get; set; }
        public string Max { get; set; }

        public MockObjKeyValueNodeType2 NodeType { get; set; }

        /// <summary>
        /// Actual and NodeType are created up front so GetMockKv can set their fields without null
        /// checks.
        /// </summary>
        public MockObjKeyValue()
        {
            Actual = new MockObjKeyValueActual2();
            NodeType = new MockObjKeyValueNodeType2();
        }

        /// <summary>
        /// The key-value id joins KeyInfo and the object id with a dot; KeyInfo "A/B" and object
        /// "7" give "A/B.7". The timestamp is taken at the moment of serialization.
        /// </summary>
        public JToken ToJtoken(int appendNumber, string objID)
        {
            var obj = new JObject();

            obj.AddStringValue(KeyValueJson.ID, $"{KeyInfo}.{objID}");
            obj.AddStringValue(KeyValueJson.KEYINFO, KeyInfo);
            obj.AddStringValue(KeyValueJson.DESCRIPTION, Description);
            obj.AddStringValue(KeyValueJson.COLOR, Color);
            obj.AddStringValue(KeyValueJson.ICON, Icon);
            obj.AddStringValue(KeyValueJson.MIN, Min);
            obj.AddStringValue(KeyValueJson.MAX, Max);
            obj.AddStringValue(KeyValueJson.TIMESTAMP, DateTimeHelper.ParseToWebAccessFormat(DateTimeOffset.Now));

            // Writes into this shared instance before serializing, so the last call's append
            // number stays on the template afterwards.
            Actual.AppendNumber = appendNumber;
            var jActual = Actual.ToJtoken();
            if (jActual != null)
            {
                obj.Add(KeyValueJson.ACTUAL, jActual);
            }

            if (NodeType != null)
            {
                // ObjId is stored on the shared NodeType the same way, just before its JSON is
                // produced.
                NodeType.ObjId = objID;
                var jNodeType = NodeType.ToJtoken();
                if (jNodeType != null)
                {
                    obj.Add(KeyValueJson.NODETYPE, jNodeType);
                }
            }

            return obj;
        }
    }
}
