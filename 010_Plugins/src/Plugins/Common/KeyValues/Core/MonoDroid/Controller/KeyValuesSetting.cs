/*
 * Holds the key values plugin settings in a database table and reports changes. Initialize must
 * run before Update or Reset, because it sets up the table and the SettingAttributeHelper that
 * both use. Update turns the properties into rows and writes only values that differ from the
 * stored ones. It raises OnSettingChanged on the respond thread for each row it writes. Reset
 * restores the default and then goes through Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VELSANIA.Core.Database;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Controller
{
    /// <summary>
    /// One entry per setting; Update casts each row's UserState to this enum to name the changed
    /// setting.
    /// </summary>
    public enum KeyValuesSettingType
    {
        HasAdvancedKeyInfo
    }

    public class KeyValuesSetting : BaseSetting, IRequestRespond
    {
        /// <summary>
        /// The default is given as the string "false", which the setting helper applies to the
        /// property.
        /// </summary>
        [SettingAttribute(DefaultValue = "false")]
        public bool HasAdvancedKeyInfo { get; set; }

        public event Action<object, SettingEventArgs> OnSettingChanged;

        public KeyValuesSetting(BaseSQLiteDbAccess dbAccess) : base(dbAccess)
        {
        }

        /// <summary>
        /// The order matters: the table must exist and the helper must be initialized before stored
        /// rows are loaded into the properties.
        /// </summary>
        public void Initialize()
        {
            mDbAccess.InitializeOrUpgrade<KeyValuesSettingsTable>();
            SettingAttributeHelper = new SettingAttributeHelper();
            SettingAttributeHelper.Initialize(this);
            base.InitializeProperties<KeyValuesSettingsTable, KeyValuesSettingType>();

            var data = mDbAccess.GetAllItems<KeyValuesSettingsTable>();

            SettingAttributeHelper.FillData(data);
        }

        public void Update()
        {
            IEnumerable<KeyValuesSettingsTable> data = SettingAttributeHelper.GenerateData<KeyValuesSettingsTable, KeyValuesSettingType>();

            foreach (KeyValuesSettingsTable kvst in data)
            {
                var item = mDbAccess.Find<KeyValuesSettingsTable>(kvst.Id);
                // Only rows that already exist and hold a different value are written; a row
                // missing from the table is skipped.
                if (item != null && item.Value != kvst.Value)
                {
                    mDbAccess.InsertOrReplace(kvst);
                    // The setting's enum name travels in the event so listeners can tell which
                    // setting changed.
                    SettingEventArgs eventArgs = new SettingEventArgs(this, ((KeyValuesSettingType)kvst.UserState).ToString());
                    this.BeginInvokeOnRespondThread(() => { if (OnSettingChanged != null) OnSettingChanged(this, eventArgs); });
                }
            }
        }

        /// <summary>
        /// Sets the default first, so Update then writes it and raises the event only if the stored
        /// value was true.
        /// </summary>
        public void Reset()
        {
            HasAdvancedKeyInfo = false;
            Update();
        }
    }
}
