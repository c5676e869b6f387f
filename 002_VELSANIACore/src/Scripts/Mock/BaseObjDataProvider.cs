/*
 * Builds mock JSON for objects and their key values. MockObjKeyValueNodeType2 and
 * MockObjKeyValueActual2 each turn their settable fields into a JObject. The actual part derives a
 * display text from a fixed display, a display list, preset values and a left-padded sequence
 * number, then picks the value from that result. BaseMockFlatObjectsDataProvider wraps a
 * MockObjPropertyDataProvider created by its two-argument constructor, forwards Plugin and Module
 * to it and serves its object lists. To apply submitted values, it regenerates the full list and
 * overwrites matching fields by object id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Helper;
using VELSANIA.Core.ResourcesData.Parser.V2;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core.Main.Session.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.DataProvider;

namespace VELSANIA.Core.ResourcesData.Mock
{
    public class MockObjKeyValueNodeType2
    {
        public string Type { get; set; }
        public string Parent { get; set; }//"Parent": "/KeyValues/8"
        public string ObjId { get; set; }

        /// <summary>
        /// Type is always written. The parent entry is written only when Parent is non-empty,
        /// joined to ObjId by a slash, so Parent "/KeyValues/8" and ObjId "3" give
        /// "/KeyValues/8/3".
        /// </summary>
        public JToken ToJtoken()
        {
            JObject joNodeType = new JObject();
            joNodeType.AddStringValue(KeyValueJson.NODETYPE_TYPE, this.Type);

            if (!string.IsNullOrEmpty(this.Parent))
            {
                joNodeType.AddStringValue(KeyValueJson.NODETYPE_PARENT, string.Format("{0}/{1}",  this.Parent, this.ObjId));
            }

            return joNodeType;
        }
    }

    /// <summary>
    /// ToJtoken reads AppendNumber as the one-based position of the generated row, so list cycling
    /// and sequence suffixes both follow it.
    /// </summary>
    public class MockObjKeyValueActual2
    {
        public string Value { get; set; }

        public List<string> Values { get; set; }
        public int Precision { get; set; }

        /// <summary>
        /// 對於這個欄位，datatype.xml必須聲明為enum type, 選項display是以"(1)PipetteA,(2)PipetteB......"這樣的格式聲明。
        /// 但是很多欄位display並不是enum type，也不是字串結尾為數字。
        /// 例如HN是以height來顯示，告訴客戶此雞的高度。
        /// 那麼此時就必須設定display。
        /// </summary>
        public string Display { get; set; }


        /// <summary>
        /// 數值如果要對應到的display有由數字結尾，則必須設定displays，使用displays array取代display。
        /// 例如pipette detail view的Type欄位選項PipetteA 和 PipetteB，value分別為11和12。
        /// 因此，有以下設定：
        /// "displays": [ "", "PipetteA", "PipetteB" ] 
        /// </summary>
        public List<string> Displays { get; set; }


        /// <summary>
        /// 此欄位定義是在datatype.xml裡，不需要在mock data裡先定義。
        /// </summary>
        public string TypeDescriptor { get; set; }

        //要對應在datatype.xml裡的type1，所以型態為number。
        //但這個欄位並不是一般數值，是選填欄位且只有0或1才是有意義的，1表示true，0表示false。
        //預設為null表示沒有此欄位，資料型態為number，所以在這裡應該設定為0。
        //在userObjects mock data中，key-values全都不設定此欄位。
        public string IsReadOnly { get; set; }
        public string Unit { get; set; }

        public int ValueAdjustment { get; set; }

        /// <summary>
        /// 用來產生value的流水號
        /// </summary>
        public bool Append { get; set; }

        /// <summary>
        /// 用來產生value的流水號
        /// </summary>
        public int AppendNumber { get; set; }

        /// <summary>
        /// 儘量為數值使用，把流水號往左填充數字到這個寬度
        /// </summary>
        public int PadLeftWidth { get; set; }

        public string PadLeftChar { get; set; }

        /// <summary>
        /// 主要用於display，如果null表示直接由display，如果不為null那麼用於對應display array的index，先做排列，row額外的部份再加上display。
        /// </summary>
        public List<string> PresetValue { get; set; }

        /// <summary>
        /// 為了測試value沒有設定時圖片是否能正常顯示
        /// </summary>
        public bool ValueAsNull { get; set; }

        /// <summary>
        /// Sequence numbering and presets start off. PadLeftChar must stay non-empty whenever
        /// PadLeftWidth is above zero, because its first character is used for padding.
        /// </summary>
        public MockObjKeyValueActual2()
        {
            this.Append = false;
            this.AppendNumber = 0;
            this.PadLeftWidth = 0;
            this.PadLeftChar = " ";
            this.PresetValue = null;
            this.ValueAsNull = false;
        }

        /// <summary>
        /// Derives the display first, with Display taking priority over Displays and an empty
        /// string when both are null. It then writes the fixed fields and finally the value, which
        /// falls back to the derived display.
        /// </summary>
        public JToken ToJtoken()
        {
            JObject joActual = new JObject();
            string display = string.Empty;

            if (this.Display != null)
            {
                if(this.Append)
                {
                    if(this.PresetValue != null)
                    {
                        // Preset entries are picked by one-based AppendNumber: with PresetValue
                        // ["A","B"], AppendNumber 2 gives "B". AppendNumber 0 gives index -1 and
                        // falls through to plain Display.
                        int presetValueIndex = this.AppendNumber - 1;
                        if (presetValueIndex >= 0)
                        {
                            if (presetValueIndex < this.PresetValue.Count)
                            {
                                display = this.PresetValue.ElementAt(presetValueIndex);
                            }
                            else
                            {
                                // Past the presets the counter restarts at zero: with two presets,
                                // AppendNumber 3 gives Display followed by "0". AppendNumber 5
                                // with PadLeftWidth 3 and PadLeftChar "0" gives Display followed
                                // by "002".
                                string padNumber = (presetValueIndex - this.PresetValue.Count).ToString();
                                if (this.PadLeftWidth > 0)
                                {
                                    padNumber = padNumber.PadLeft(this.PadLeftWidth, this.PadLeftChar.First());
                                }
                                display = string.Format("{0}{1}", this.Display, padNumber);
                            }
                        }
                        else
                        {
                            display = this.Display;
                        }
                    }
                    else
                    {
                        // Without presets the full AppendNumber is the suffix, so Display "Pen"
                        // with AppendNumber 7, PadLeftWidth 3 and PadLeftChar "0" yields "Pen007".
                        // PadLeft leaves numbers already wider than the width unchanged.
                        string padNumber = this.AppendNumber.ToString();
                        if (this.PadLeftWidth > 0)
                        {
                            padNumber = padNumber.PadLeft(this.PadLeftWidth, this.PadLeftChar.First());
                        }
                        display = string.Format("{0}{1}", this.Display, padNumber);
                    }
                }
                else
                {
                    display = this.Display;
                }

            }
            else if(this.Displays != null)
            {
                if(this.Append)
                {
                    string padNumber = this.AppendNumber.ToString();
                    if (this.PadLeftWidth > 0)
                    {
                        padNumber = padNumber.PadLeft(this.PadLeftWidth, this.PadLeftChar.First());
                    }
                    // With Append the list is indexed by AppendNumber itself, not AppendNumber -
                    // 1. So for ["", "PipetteA", "PipetteB"], AppendNumber 1 gives "PipetteA1",
                    // and AppendNumber 3 wraps to index 0, giving just "3".
                    int index = this.AppendNumber % this.Displays.Count;
                    display = string.Format("{0}{1}", this.Displays.ElementAt(index), padNumber);
                }
                else
                {
                    // Without Append the index is one-based and wraps: AppendNumber 2 gives
                    // "PipetteA" and AppendNumber 4 gives "". Displays must be non-empty and
                    // AppendNumber at least 1, since the C# remainder keeps the sign and ElementAt
                    // rejects -1.
                    int index = (this.AppendNumber - 1) % this.Displays.Count;
                    display = this.Displays.ElementAt(index);
                }
            }

            joActual.AddStringValue(KeyValueJson.ACTUAL_DISPLAY, display);

            joActual.AddNumericValue(KeyValueJson.ACTUAL_PRECISION, this.Precision);
            joActual.AddStringValue(KeyValueJson.ACTUAL_TYPE_DESC, this.TypeDescriptor);
            joActual.AddStringValue(KeyValueJson.ACTUAL_UNIT, this.Unit);
            joActual.AddStringValue(KeyValueJson.READONLY, this.IsReadOnly);


            // Value wins over Values, and Values is cycled by the same one-based rule, so three
            // values and AppendNumber 5 pick the second. With neither set, the derived display
            // doubles as the value, and ValueAsNull leaves the value key out entirely.
            if (this.Value != null || this.Values != null)
            {
                if (this.Value != null)
                {
                    joActual.AddStringValue(KeyValueJson.ACTUAL_VALUE, this.Value);
                }
                else if (this.Values != null)
                {
                    int index = (this.AppendNumber - 1) % this.Values.Count;
                    joActual.AddStringValue(KeyValueJson.ACTUAL_VALUE, this.Values.ElementAt(index));
                }
            }
            else
            {
                if(!this.ValueAsNull)
                {
                    joActual.AddStringValue(KeyValueJson.ACTUAL_VALUE, display);
                }
            }
            return joActual;
        }
    }

    /// <summary>
    /// All object data comes from the inner ObjPropertyDataProvider; each public method returns an
    /// empty string or an error payload when that provider is absent.
    /// </summary>
    public abstract class BaseMockFlatObjectsDataProvider : BaseMockDataProvider
    {
        /// <summary>
        /// mOrigin and mIds hold copies of the constructor arguments, which the inner provider also
        /// receives and applies when generating.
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
        private string mModule = null;

        /// <summary>
        /// Setting Plugin also pushes it to the inner provider, which uses Plugin and Module to
        /// locate its mock data, so the value should be set before any Get or Set call.
        /// </summary>
        public string Plugin
        {
            get
            {
                return this.mPlugin;
            }
            set
            {
                this.mPlugin = value;
                if(this.ObjPropertyDataProvider != null)
                {
                    this.ObjPropertyDataProvider.Plugin = this.mPlugin;
                }
            }
        }
        /// <summary>
        /// Forwarded the same way as Plugin, replacing the inner provider's default module name.
        /// </summary>
        protected string Module
        {
            get
            {
                return this.mModule;
            }
            set
            {
                this.mModule = value;
                if (this.ObjPropertyDataProvider != null)
                {
                    this.ObjPropertyDataProvider.Module = this.mModule;
                }
            }
        }

        protected MockObjPropertyDataProvider ObjPropertyDataProvider { get; set; }

        /// <summary>
        /// Leaves ObjPropertyDataProvider null until a derived class assigns it. Until then, the
        /// Plugin and Module setters store values only locally and the data methods return empty or
        /// error output.
        /// </summary>
        public BaseMockFlatObjectsDataProvider()
        {

        }

        /// <summary>
        /// Creates the inner provider first, so any later Plugin or Module assignment reaches it.
        /// </summary>
        public BaseMockFlatObjectsDataProvider(string origin, string[] ids)
        {
            this.ObjPropertyDataProvider = new MockObjPropertyDataProvider(origin, ids);

            this.mOrigin = origin;
            this.mIds = ids;
        }

        public string GetEmptyObjProperties()
        {
            if(this.ObjPropertyDataProvider != null)
            {
                return this.ObjPropertyDataProvider.GetEmptyObjProperties();
            }
            return string.Empty;
        }


        /// <summary>
        /// Returns the inner provider's generated list as indented JSON; each call rebuilds the
        /// objects from the mock data.
        /// </summary>
        public string GetObjProperties()
        {
            if (this.ObjPropertyDataProvider != null)
            {
                return this.ObjPropertyDataProvider.GetObjProperties();
            }
            return string.Empty;
        }


        /// <summary>
        /// Applies submitted changes on top of a newly generated list. Each object in the root
        /// array of data is matched by id, and each of its property names is read as a JSON path
        /// into the target, overwriting only existing scalar values. Unknown paths are ignored, an
        /// id with no match makes First throw, and the edited list is returned compactly rather
        /// than kept.
        /// </summary>
        public string SetObjProperties(string data)
        {
            if (this.ObjPropertyDataProvider != null)
            {
                JObject joContent = this.ObjPropertyDataProvider.GenerateObjects();
                if(joContent == null)
                {
                    // A null generation result maps to the same error payload used when no inner
                    // provider exists.
                    return this.GetErrorLoadJson(12304);
                }
                JArray jaObjects = joContent.SelectToken(FlatObjectJson.ROOT) as JArray;


                JObject joDataToSet = JObject.Parse(data);
                JArray jaDataToSet = joDataToSet.SelectToken(FlatObjectJson.ROOT) as JArray;

                foreach(JToken dataToSet in jaDataToSet)
                {
                    JObject jobjDataToSet = dataToSet as JObject;
                    string id = jobjDataToSet.GetTokenString(FlatObjectJson.ID);
                    JObject joTarget = jaObjects.First(i => i.GetTokenString(FlatObjectJson.ID) == id) as JObject;
                    foreach(JProperty pProperty in jobjDataToSet.Properties())
                    {
                        JValue jvProperty = joTarget.SelectToken(pProperty.Name) as JValue;
                        if (jvProperty != null)
                        {
                            // A submitted number such as 5 is stored as the string "5", matching
                            // how template property values are written.
                            jvProperty.Value = pProperty.Value.ToString();
                        }
                    }
                }

                return joContent.ToString(Formatting.None);
            }

            return this.GetErrorLoadJson(12304);
        }



    }
}
