/*
 * Generates mock object lists from per-plugin, per-module mock data. GetTemplateProperties reads
 * the static-value items and translation map into MockObjProperty templates. GetSettings reads the
 * per-location count and which location types to include. GenerateObjects then walks the full
 * location list, stamping out that many objects per included location, numbered by one sequence
 * counter shared across all locations. Each template turns a sequence number into its field value
 * through MockObjProperty.GetValue, and results are wrapped in a single-page envelope with a
 * processing timestamp.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Common.Helper;
using Common.Util;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core.ResourcesData.Parser.V2;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.DataProvider;
using VELSANIA.Core.Helpers;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Core.ResourcesData.Mock
{
    /// <summary>
    /// Key names the JSON field this template fills, and GetValue turns a one-based sequence number
    /// into that field's value.
    /// </summary>
    public class MockObjProperty
    {
        public string Key { get; set; }
        public string Category { get; set; }
        public string Name { get; set; }

        public List<string> Values { get; set; }

        public bool ValueAsNull { get; set; }
        public bool Append { get; set; }
        public int PadLeftWidth { get; set; }
        public string PadLeftChar { get; set; }
        public List<string> PresetValue { get; set; }
        public bool NeedAdjustDateTime { get; set; }

        public MockObjProperty()
        {
            this.Values = new List<string>();
        }

        /// <summary>
        /// Returns null when ValueAsNull is set, so callers omit the field; otherwise it cycles
        /// Values by appendNumber - 1, so two values and appendNumber 5 pick the first. With no
        /// values the base is empty. appendNumber must be at least 1 when Values is non-empty,
        /// since a negative remainder makes ElementAt throw.
        /// </summary>
        public string GetValue(int appendNumber)
        {
            if(this.ValueAsNull)
            {
                return null;
            }

            string value = string.Empty;
            if(this.Values.Count > 0)
            {
                int valIndex = (appendNumber - 1) % this.Values.Count;
                value = this.Values.ElementAt(valIndex);
            }

            string result = string.Empty;
            if (this.Append)
            {
                // With two presets, appendNumber 1 and 2 take the presets. From appendNumber 3 on,
                // a counter restarting at 0 is appended to the cycled value. appendNumber 0 or
                // less gives the value alone.
                if (this.PresetValue != null)
                {
                    int presetValueIndex = appendNumber - 1;
                    if (presetValueIndex >= 0)
                    {
                        if (presetValueIndex < this.PresetValue.Count)
                        {
                            result = this.PresetValue[presetValueIndex];
                        }
                        else
                        {
                            string padNumber = (presetValueIndex - this.PresetValue.Count).ToString();
                            if(this.PadLeftWidth > 0)
                            {
                                padNumber = padNumber.PadLeft(this.PadLeftWidth, this.PadLeftChar.First());
                            }
                            result = string.Format("{0}{1}", value, padNumber);
                        }
                    }
                    else
                    {
                        result = value;
                    }
                }
                else
                {
                    // Without presets the whole sequence number is appended, so value "ID" with
                    // appendNumber 12, PadLeftWidth 4 and PadLeftChar "0" gives "ID0012"; an empty
                    // Values list yields just "0012".
                    string padNumber = appendNumber.ToString();
                    if (this.PadLeftWidth > 0)
                    {
                        padNumber = padNumber.PadLeft(this.PadLeftWidth, this.PadLeftChar.First());
                    }
                    result = string.Format("{0}{1}", value, padNumber);
                }
            }
            else
            {
                result = value;
            }

            return result;
        }
    }


    public class MockObjPropertyDataProvider : BaseMockDataProvider
    {
        /// <summary>
        /// Raised for each template after it is fully parsed and date-adjusted but before it joins
        /// the list, so a subscriber can change any template field.
        /// </summary>
        public event Action<MockObjProperty> OnPostGenerateObjProperty;



        /// <summary>
        /// Set by the constructor and GetSettings. Until GetSettings reads a settings token, the
        /// count stays 0 and every location type is excluded, so no objects are generated.
        /// </summary>
        protected string mOrigin = null;
        protected string[] mIds = null;
        protected int mCountPerLocation = 0;
        protected bool mIncludeFarm = false;
        protected bool mIncludeHouse = false;
        protected bool mIncludeSection = false;
        protected bool mIncludePen = false;
        protected bool mIncludeRear = false;
        protected bool mIncludeFront = false;
        protected bool mIncludeChildLocation = false;

        private string mPlugin = null;

        public string Plugin
        {
            get
            {
                return this.mPlugin;
            }
            set
            {
                this.mPlugin = value;
            }
        }
        public string Module { get; set; }

        /// <summary>
        /// Module defaults to "objects". A non-empty origin restricts generation to locations of
        /// that origin, and a non-null ids array whitelists sequence numbers written as strings.
        /// </summary>
        public MockObjPropertyDataProvider(string origin, string[] ids)
        {
            this.Module = "objects";

            this.mOrigin = origin;
            this.mIds = ids;
        }

        /// <summary>
        /// Same envelope as GenerateObjects, with no items, zero counts and a single page.
        /// </summary>
        public string GetEmptyObjProperties()
        {
            JObject joContent = new JObject();
            joContent.Add(FlatObjectJson.PROCESS_TIME, DateTimeHelper.ParseToWebAccessFormat(DateTimeOffset.Now));
            joContent.Add(FlatObjectJson.ROOT, new JArray());
            joContent.Add(FlatObjectJson.COUNT, 0);
            joContent.Add(FlatObjectJson.TOTAL, 0);
            joContent.Add(FlatObjectJson.PAGE, 1);
            joContent.Add(FlatObjectJson.PAGECOUNT, 1);
            return joContent.ToString();
        }

        public string GetObjProperties()
        {
            JObject joContent = this.GenerateObjects();
            return joContent.ToString();
        }

        /// <summary>
        /// Templates are read before settings. A failed template lookup yields a null list, which
        /// is only iterated once an included location and id are reached, so templates must load
        /// whenever any object is produced. The shared appendIndex makes ids global: with count 3
        /// and two included locations, the first gets ids 1 to 3 and the second 4 to 6.
        /// </summary>
        public JObject GenerateObjects()
        {
            List<MockObjProperty> templateProperties = this.GetTemplateProperties();
            this.GetSettings();


            LocationDataHelper locationHelper = new LocationDataHelper();
            // Locations are visited in the helper's order, which decides which location receives
            // which sequence numbers.
            List<LocationsCacheTable> locations = locationHelper.GetFullLocationList();
            JArray jaObjects = new JArray();


            int appendIndex = 1;
            foreach (LocationsCacheTable location in locations)
            {
                if (this.IsLocationIncluded(location.Type))
                {
                    // A null or empty origin filter admits every location; otherwise only exact
                    // origin matches are generated.
                    if (string.IsNullOrEmpty(this.mOrigin) || location.Origin == this.mOrigin)
                    {
                        List<JObject> objectsInLocation = this.GenerateObjectsByLocation(location.Origin, location.Guid, templateProperties, ref appendIndex);
                        foreach (JObject obj in objectsInLocation)
                        {
                            jaObjects.Add(obj);
                        }
                    }
                }
            }


            JObject joContent = new JObject();
            joContent.Add(FlatObjectJson.PROCESS_TIME, DateTimeHelper.ParseToWebAccessFormat(DateTimeOffset.Now));
            joContent.Add(FlatObjectJson.ROOT, jaObjects);
            // COUNT and TOTAL both equal the generated count because everything is returned as
            // page 1 of 1.
            joContent.Add(FlatObjectJson.COUNT, jaObjects.Count);
            joContent.Add(FlatObjectJson.TOTAL, jaObjects.Count);
            joContent.Add(FlatObjectJson.PAGE, 1);
            joContent.Add(FlatObjectJson.PAGECOUNT, 1);
            return joContent;
        }

        /// <summary>
        /// Builds one object for the given origin, location and id without reading settings. Every
        /// template is evaluated with sequence number 1, so each single object gets first-cycle
        /// values whatever its id.
        /// </summary>
        public JObject GenerateSingleObject(IFlatObject obj)
        {
            List<MockObjProperty> templateProperties = this.GetTemplateProperties();
            JObject joObj = this.GenerateObjectById(obj.ObjOrigin, obj.LocationId, obj.ObjId, templateProperties);

            JArray jaObjects = new JArray();
            jaObjects.Add(joObj);
            JObject joContent = new JObject();
            joContent.Add(RichedObjectJson.PROCESS_TIME, DateTimeHelper.ParseToWebAccessFormat(DateTimeOffset.Now));
            joContent.Add(RichedObjectJson.ROOT, jaObjects);
            joContent.Add(FlatObjectJson.COUNT, 1);
            joContent.Add(FlatObjectJson.TOTAL, 1);
            joContent.Add(FlatObjectJson.PAGE, 1);
            joContent.Add(FlatObjectJson.PAGECOUNT, 1);
            return joContent;
        }

        /// <summary>
        /// Advances appendIndex for every slot, including slots the id whitelist filters out, so
        /// ids stay tied to position. With ids ["2"] and count 3, only the second slot of the first
        /// included location is emitted, with id "2".
        /// </summary>
        protected List<JObject> GenerateObjectsByLocation(string origin, string locationId, List<MockObjProperty> templateProperties, ref int appendIndex)
        {
            List<JObject> objects = new List<JObject>();
            for (int i = 0; i < this.mCountPerLocation; i++)
            {
                bool toInclude = true;
                if (this.mIds != null)
                {
                    if (!this.mIds.Contains(appendIndex.ToString()))
                    {
                        toInclude = false;
                    }
                }

                if(toInclude)
                {
                    JObject obj = new JObject();

                    string objId = appendIndex.ToString();
                    obj.Add(FlatObjectJson.ID, objId);
                    obj.Add(FlatObjectJson.ORIGIN, origin);
                    obj.Add(FlatObjectJson.LOCATION, locationId);
                    obj.Add(FlatObjectJson.VALID, true);

                    foreach (MockObjProperty prop in templateProperties)
                    {
                        string propValue = prop.GetValue(appendIndex);
                        // Templates flagged ValueAsNull return null and are left out of the object
                        // rather than written as null.
                        if (propValue != null)
                        {
                            obj.Add(prop.Key, propValue);
                        }
                    }

                    objects.Add(obj);
                }

                appendIndex++;
            }
            return objects;
        }

        /// <summary>
        /// Unlike the list path, this adds an empty key-values array under KeyValueJson.ROOT, and
        /// objId is used as given rather than derived from a sequence number.
        /// </summary>
        protected JObject GenerateObjectById(string origin, string locationId, string objId, List<MockObjProperty> templateProperties)
        {
            JObject obj = new JObject();
            obj.Add(FlatObjectJson.ID, objId);
            obj.Add(FlatObjectJson.ORIGIN, origin);
            obj.Add(FlatObjectJson.LOCATION, locationId);
            obj.Add(FlatObjectJson.VALID, true);

            JArray keyValues = new JArray();

            foreach (MockObjProperty prop in templateProperties)
            {
                string propValue = prop.GetValue(1);
                if (propValue != null)
                {
                    obj.Add(prop.Key, propValue);
                }
            }

            obj.Add(KeyValueJson.ROOT, keyValues);

            return obj;
        }

        /// <summary>
        /// Returns null, after a warning, if the translation map, the static-values token or its
        /// items array is missing. The value list comes from translations when translation is
        /// positive, otherwise from value, otherwise from the values array.
        /// </summary>
        public List<MockObjProperty> GetTemplateProperties()
        {
            List<MockObjProperty> properties = new List<MockObjProperty>();
            MockDataJsonReader jsonReader = new MockDataJsonReader();
            Dictionary<string, string> translationsMap = this.GetTranslationsMap(this.Plugin, this.Module);
            if(translationsMap == null)
            {
                D.LogW(string.Format("Failed to get translations map: {0}, {1}", this.Plugin, this.Module));
                return null;
            }

            JToken tkStaticValues = jsonReader.GetStaticValuesToken(this.Plugin, this.Module);
            if (tkStaticValues == null)
            {
                D.LogW(string.Format("Failed to get static values token: {0}, {1}", this.Plugin, this.Module));
                return null;
            }
            JToken tkItems = tkStaticValues.SelectToken("items");
            if(tkItems == null)
            {
                D.LogW(string.Format("Failed to get static values items token: {0}, {1}", this.Plugin, this.Module));
                return null;
            }
            foreach (JToken tkItem in tkItems)
            {
                MockObjProperty prop = new MockObjProperty();
                prop.Name = tkItem.GetTokenString("name");
                prop.Category = tkItem.GetTokenString("category");

                // metaId, or name when it is absent, becomes the JSON field name, so two items
                // with the same key would make JObject.Add throw during generation.
                prop.Key = tkItem.GetTokenString("metaId");
                if(string.IsNullOrEmpty(prop.Key))
                {
                    prop.Key = prop.Name;
                }

                // With translation 2 and key "Type", entries "Type@displays@0" and
                // "Type@displays@1" are looked up. Missing entries are skipped, so the list can
                // end up shorter than the count, and valueasnull is never read on this path.
                int translation = tkItem.GetTokenInt("translation");
                if(translation > 0)
                {
                    for (int i = 0; i < translation; i++)
                    {
                        string key = prop.Key + "@displays@" + i.ToString();
                        if (translationsMap.ContainsKey(key))
                        {
                            prop.Values.Add(translationsMap[key]);
                        }
                    }
                }
                else
                {
                    prop.ValueAsNull = tkItem.GetTokenBool("valueasnull");
                    if (!prop.ValueAsNull)
                    {
                        string value = tkItem.GetTokenString("value", null);
                        if (value != null)
                        {
                            prop.Values.Add(value);
                        }
                        else
                        {
                            JToken tkValues = tkItem.SelectToken("values");
                            if (tkValues != null)
                            {
                                foreach (JToken tkV in tkValues)
                                {
                                    prop.Values.Add(tkV.ToString());
                                }
                            }
                        }
                    }
                }

                prop.NeedAdjustDateTime = tkItem.GetTokenBool("adjustdatetime");
                prop.Append = tkItem.GetTokenBool("append");
                prop.PadLeftWidth = tkItem.GetTokenInt("padleftwidth");
                // Padding defaults to "0" when padleftchar is absent, so padded counters use zeros
                // unless the item says otherwise.
                prop.PadLeftChar = tkItem.GetTokenString("padleftchar", "0");

                JToken tkPresetValue = tkItem.SelectToken("presetvalue");
                if (tkPresetValue != null)
                {
                    prop.PresetValue = new List<string>();
                    foreach (JToken v in tkPresetValue)
                    {
                        prop.PresetValue.Add(v.ToString());
                    }
                }

                // Date adjustment runs before the hook, so subscribers see the resolved
                // timestamps.
                if (prop.NeedAdjustDateTime)
                {
                    this.AdjustDateTimeTypeProperty(prop);
                }

                if (this.OnPostGenerateObjProperty != null)
                {
                    this.OnPostGenerateObjProperty(prop);
                }

                properties.Add(prop);
            }

            return properties;
        }

        /// <summary>
        /// Overwrites the count and all seven include flags from the settings token. If the token
        /// is missing, it only warns and keeps whatever values were set before.
        /// </summary>
        protected void GetSettings()
        {
            MockDataJsonReader jsonReader = new MockDataJsonReader();
            JToken tkSettings = jsonReader.GetSettingsToken(this.Plugin, this.Module);
            if (tkSettings == null)
            {
                D.LogW(string.Format("Failed to get settings token: {0}, {1}", this.Plugin, this.Module));
                return;
            }
            this.mCountPerLocation = tkSettings.GetTokenInt("count");
            this.mIncludeFarm = tkSettings.GetTokenBool("include_farm");
            this.mIncludeHouse = tkSettings.GetTokenBool("include_house");
            this.mIncludeSection = tkSettings.GetTokenBool("include_section");
            this.mIncludePen = tkSettings.GetTokenBool("include_pen");
            this.mIncludeRear = tkSettings.GetTokenBool("include_rear");
            this.mIncludeFront = tkSettings.GetTokenBool("include_front");
            this.mIncludeChildLocation = tkSettings.GetTokenBool("include_child_location");
        }

        /// <summary>
        /// Replaces Values with timestamps: "now" becomes the current time and "now@-3" three days
        /// earlier, formatted by DateTimeHelper. A non-numeric offset falls back to 0 because
        /// TryParse outputs 0 on failure, and entries not starting with "now" are dropped. The
        /// times are fixed when the templates are read, not per object.
        /// </summary>
        protected void AdjustDateTimeTypeProperty(MockObjProperty property)
        {
            if(property.Values != null)
            {
                List<string> dtList = new List<string>();
                foreach(string value in property.Values)
                {
                    if (value.StartsWith("now"))
                    {
                        string[] parts = value.Split('@');
                        int daysOffset = 0;
                        if (parts.Length > 1)
                        {
                            int.TryParse(parts[1], out daysOffset);
                        }

                        string newValue = DateTimeHelper.ParseToWebAccessFormat(DateTimeOffset.Now.AddDays(daysOffset));
                        dtList.Add(newValue);
                    }
                }
                property.Values = dtList;
            }
        }

        /// <summary>
        /// Matches exact, case-sensitive type names; any other type, including null or empty, is
        /// excluded.
        /// </summary>
        protected bool IsLocationIncluded(string locationType)
        {
            bool result = false;
            switch (locationType)
            {
                case "Farm":
                    result = this.mIncludeFarm;
                    break;
                case "House":
                    result = this.mIncludeHouse;
                    break;
                case "Section":
                    result = this.mIncludeSection;
                    break;
                case "Pen":
                    result = this.mIncludePen;
                    break;
                case "Rear":
                    result = this.mIncludeRear;
                    break;
                case "Front":
                    result = this.mIncludeFront;
                    break;
                default:
                    result = false;
                    break;
            }

            return result;
        }


    }
}
