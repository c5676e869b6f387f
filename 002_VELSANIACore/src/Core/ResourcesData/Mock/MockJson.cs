/*
 * Builds JSON text by hand and applies posted key-value edits to generated mock object JSON.
 * MockJsonHelper collects one "key":value fragment per Add or AddString call, and ToJson or
 * ToJsonObject joins them in the order they were added. BaseMockRichedObjectsDataProvider holds
 * either a key-info provider or an object key-values provider, depending on which constructor ran,
 * and pushes Plugin, KeyInfoModule and Module settings to it. SetKeyValue takes the generated
 * objects, stamps a process time, copies actual values and displays from the posted JSON into one
 * stored object, and returns the whole document as a string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common.Helper;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Parser.V2;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Core.ResourcesData.Mock
{
    public class MockJsonHelper
    {
        /// <summary>
        /// Writes value.ToString() without quotes, so the value must already be JSON text, such as
        /// a nested object from AddObject. A null value adds nothing, so the key is left out.
        /// Neither key nor value is escaped.
        /// </summary>
        public void Add(string key, object value)
        {
            if (value != null)
            {
                mObjJson.Add(string.Format("\"{0}\":{1}", key, value.ToString()));
            }
        }

        /// <summary>
        /// Invariant formatting keeps the output independent of the current culture, so numbers
        /// come out the same on every machine.
        /// </summary>
        public void Add(string key, int value)
        {
            mObjJson.Add(string.Format("\"{0}\":{1}", key, value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)));
        }

        /// <summary>
        /// Invariant culture makes 2.5f come out as 2.5. A comma-decimal culture would give 2,5,
        /// which is not valid JSON.
        /// </summary>
        public void Add(string key, float value)
        {
            mObjJson.Add(string.Format("\"{0}\":{1}", key, value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)));
        }

        public void Add(string key, double value)
        {
            mObjJson.Add(string.Format("\"{0}\":{1}", key, value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)));
        }

        /// <summary>
        /// Writes the lowercase JSON literals, because bool.ToString would give "True" or "False".
        /// </summary>
        public void Add(string key, bool value)
        {
            mObjJson.Add(string.Format("\"{0}\":{1}", key, value ? "true" : "false"));
        }

        /// <summary>
        /// Puts the text between quotes as it is, with no escaping. A null value adds nothing.
        /// </summary>
        public void AddString(string key, object value)
        {
            if (value != null)
            {
                mObjJson.Add(string.Format("\"{0}\":\"{1}\"", key, value.ToString()));
            }
        }

        /// <summary>
        /// The numeric AddString overloads write numbers as JSON strings. For example,
        /// AddString("id", 7) gives "id":"7".
        /// </summary>
        public void AddString(string key, int value)
        {
            mObjJson.Add(string.Format("\"{0}\":\"{1}\"", key, value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)));
        }

        public void AddString(string key, float value)
        {
            mObjJson.Add(string.Format("\"{0}\":\"{1}\"", key, value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)));
        }

        public void AddString(string key, double value)
        {
            mObjJson.Add(string.Format("\"{0}\":\"{1}\"", key, value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)));
        }


        /// <summary>
        /// Holds the fragments in insertion order. Keys are not checked, so adding the same key
        /// twice writes it twice.
        /// </summary>
        private List<string> mObjJson = new List<string>();

        /// <summary>
        /// Nests the child's JSON without quotes. When nullIfEmpty is set and the child has no
        /// fragments, the child returns null, Add skips it, and the key is omitted.
        /// </summary>
        public void AddObject(string key, IMockObject obj, bool nullIfEmpty = false)
        {
            if (obj != null)
                Add(key, obj.ToJson(nullIfEmpty));
        }

        /// <summary>
        /// Joins the fragments with commas and adds no braces. An empty list gives an empty string.
        /// </summary>
        public string ToJson()
        {
            var sb = new StringBuilder();
            int index = 0;
            foreach (var json in mObjJson)
            {
                if (index != 0)
                {
                    sb.Append(",");
                }
                sb.Append(json);
                index++;
            }
            return sb.ToString();
        }

        /// <summary>
        /// For example, Add("a",1) followed by AddString("b","x") gives {"a":1,"b":"x"}. With no
        /// fragments the result is "{}", or null when nullIfEmpty is set.
        /// </summary>
        public string ToJsonObject(bool nullIfEmpty = false)
        {
            if (nullIfEmpty && mObjJson.Count == 0)
            {
                return null;
            }
            var sb = new StringBuilder();
            sb.Append("{");
            sb.Append(ToJson());
            sb.Append("}");
            return sb.ToString();
        }
    }

    /// <summary>
    /// The constructor decides which nested provider exists. The two-array constructor creates only
    /// KeyInfosDataProvider, the five-argument one creates only ObjKeyValuesDataProvider, and the
    /// parameterless one creates neither.
    /// </summary>
    public abstract class BaseMockRichedObjectsDataProvider : BaseMockDataProvider
    {

        protected string mOrigin;
        protected string[] mCategories;
        protected string[] mNames;
        protected string[] mLocations;
        protected string[] mIds;

        protected int mCountPerLocation;
        protected bool mIncludeFarm, mIncludeHouse, mIncludeSection, mIncludePen, mIncludeRear, mIncludeFront;
        protected bool mIncludeChildLocation;

        private string mPlugin;
        /// <summary>
        /// Because of the else-if, only one nested provider receives the value, and the key-info
        /// provider takes precedence. A value set while neither provider exists is kept only in
        /// this field.
        /// </summary>
        protected string Plugin {
            get => mPlugin;
            set {
                    mPlugin = value;
                    if (KeyInfosDataProvider != null)
                    {
                        KeyInfosDataProvider.Plugin = mPlugin;
                    }
                    else if (ObjKeyValuesDataProvider != null)
                    {
                        ObjKeyValuesDataProvider.Plugin = mPlugin;
                    }
                }
            }

        private string mKeyInfoModule;
        /// <summary>
        /// The key-info provider receives this value as its Module, while the object provider
        /// receives it as KeyInfoModule.
        /// </summary>
        protected string KeyInfoModule {
            get => mKeyInfoModule;
            set {
                mKeyInfoModule = value; 
                if(KeyInfosDataProvider != null)
                {
                    KeyInfosDataProvider.Module = mKeyInfoModule;
                }
                else if (ObjKeyValuesDataProvider != null)
                {
                    ObjKeyValuesDataProvider.KeyInfoModule = mKeyInfoModule;
                }
            }
            }

        private string mModule;
        /// <summary>
        /// Only the object key-values provider receives this value.
        /// </summary>
        protected string Module {
            get => mModule;
            set { 
                mModule = value;
                if (ObjKeyValuesDataProvider != null)
                {
                    ObjKeyValuesDataProvider.Module = mModule;
                }
            }
        }

        protected MockKeyInfosDataProvider KeyInfosDataProvider { get; set; }
        protected MockObjKeyValuesDataProvider ObjKeyValuesDataProvider { get; set; }

        public BaseMockRichedObjectsDataProvider()
        {

        }

        public BaseMockRichedObjectsDataProvider(string[] categories, string[] names)
        {
            KeyInfosDataProvider = new MockKeyInfosDataProvider(categories, names);
            mCategories = categories;
            mNames = names;
        }

        public BaseMockRichedObjectsDataProvider(string origin, string[] categories, string[] names, string[] locations, string[] ids) 
        {
            ObjKeyValuesDataProvider = new MockObjKeyValuesDataProvider(origin, categories, names, locations, ids);
            mOrigin = origin;
            mCategories = categories;
            mNames = names;
            mLocations = locations;
            mIds = ids;
        }

        /// <summary>
        /// Returns an empty string when the object constructor was used, since no key-info provider
        /// exists then.
        /// </summary>
        public string GetKeyInfos()
        {
            if(KeyInfosDataProvider != null)
                return KeyInfosDataProvider.GetKeyInfos();

            return string.Empty;
        }

        public string GetObjKeyValues()
        {
            if(ObjKeyValuesDataProvider != null)
                return ObjKeyValuesDataProvider.GetObjKeyValues();

            return string.Empty;
        }

        /// <summary>
        /// Needs the five-argument constructor, because ObjKeyValuesDataProvider, mIds and
        /// mLocations must be set and non-empty. It always edits the first id and the first
        /// location.
        /// </summary>
        public string SetKeyValue(string data)
        {
            var jRoot = ObjKeyValuesDataProvider.GenerateObjects();
            if (jRoot == null)
                return GetErrorLoadJson(12304);

            return SetKeyValue(jRoot, data, mIds[0], mLocations[0]);
        }

        protected string SetKeyValue(JObject jRoot, string data, string objID, string locationID)
        {
            // Overwrites the process time if it exists as a value, otherwise adds it. Either way
            // the returned document carries the current time.
            var tProcessTime = jRoot.SelectToken(RichedObjectJson.PROCESS_TIME) as JValue;
            if (tProcessTime != null)
            {
                tProcessTime.Value = DateTimeHelper.ParseToWebAccessFormat(DateTimeOffset.Now);
            }
            else 
            {
                jRoot.Add(RichedObjectJson.PROCESS_TIME, new JValue(DateTimeHelper.ParseToWebAccessFormat(DateTimeOffset.Now)));
            }
            var jObjs = jRoot.SelectToken(RichedObjectJson.ROOT) as JArray;
            // First throws if no object in the array has objID, so the id must exist in the
            // generated objects.
            var oldObj = jObjs.First(i => i.SelectToken(RichedObjectJson.ID).ToString() == objID) as JObject;
            var oldKvs = oldObj.SelectToken(KeyValueJson.ROOT) as JArray ;

            // JObject.Parse throws on malformed input, and the exception is not caught here.
            JObject jRoot2 = JObject.Parse(data);
            var newObjs = jRoot2.SelectToken(RichedObjectJson.ROOT) as JArray;
            if (newObjs != null && newObjs.Count > 0)
            {
                // Only the first posted object is read, and any further ones are ignored. Its key
                // values are matched to the stored object's key values by the KEYINFO string.
                var newObj = newObjs.First();
                if (newObj != null)
                {
                    var newKvs = newObj.SelectToken(KeyValueJson.ROOT) as JArray;
                    if (newKvs != null && oldKvs != null)
                    {
                        foreach (var kv in newKvs)
                        {
                            // Posted entries without an actual object are skipped. Entries whose
                            // key info has no match in the stored object are not added.
                            var newActual = kv.SelectToken(KeyValueJson.ACTUAL) as JObject;
                            if (newActual != null)
                            {
                                var oldKv = oldKvs.FirstOrDefault(i => i.SelectToken(KeyValueJson.KEYINFO).ToString() == kv.SelectToken(KeyValueJson.KEYINFO).ToString()) as JObject;
                                if (oldKv != null)
                                {
                                    var oldActual = oldKv.SelectToken(KeyValueJson.ACTUAL) as JObject;
                                    if (oldActual != null)
                                    {
                                        // Copies only the actual value and display, each only when
                                        // present on both sides. For example, a posted actual
                                        // {value: 5, display: "5 kg"} replaces those two fields,
                                        // and every other field of the stored actual stays as it
                                        // was.
                                        var oldActualValue = oldActual.SelectToken(KeyValueJson.ACTUAL_VALUE) as JValue;
                                        var newActualValue = newActual.SelectToken(KeyValueJson.ACTUAL_VALUE) as JValue;
                                        if (oldActualValue != null && newActualValue != null)
                                        {
                                            oldActualValue.Value = newActualValue.Value;
                                        }

                                        var oldActualDisplay = oldActual.SelectToken(KeyValueJson.ACTUAL_DISPLAY) as JValue;
                                        var newActualDisplay = newActual.SelectToken(KeyValueJson.ACTUAL_DISPLAY) as JValue;
                                        if (oldActualDisplay != null && newActualDisplay != null)
                                        {
                                            oldActualDisplay.Value = newActualDisplay.Value;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Returns the entire root, including all other objects, not just the edited one.
            return jRoot.ToString();
        }
    }
}
