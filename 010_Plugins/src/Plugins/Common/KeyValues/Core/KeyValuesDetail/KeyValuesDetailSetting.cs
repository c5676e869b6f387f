using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Core.Main.Setting.Model;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Controller.KeyValuesDetail
{
    /// <summary>
    /// The settings of a key-values detail screen, in the plugin's own table of the app database.
    /// </summary>
    public abstract class KeyValuesDetailSetting<TTable> : BaseSetting where TTable : IDbTable, ISettings, IUpgradableTable, new()
    {
        private bool mIsInitialized;

        [Setting(DefaultValue = "true")]
        public bool ShowAdvancedKeyInfo { get; set; }

        protected KeyValuesDetailSetting() : base(CoreManager.Instance.AppDb.DbAccess)
        {
        }

        public void Initialize()
        {
            if (mIsInitialized)
            {
                return;
            }
            mIsInitialized = true;

            mDbAccess.InitializeOrUpgrade<TTable>();
            SettingAttributeHelper = new SettingAttributeHelper();
            SettingAttributeHelper.Initialize(this);
            InitializeProperties<TTable, KeyValuesDetailSettingType>();
            SettingAttributeHelper.FillData(mDbAccess.GetAllItems<TTable>());
        }

        public void Update()
        {
            foreach (var item in SettingAttributeHelper.GenerateData<TTable, KeyValuesDetailSettingType>())
            {
                var stored = mDbAccess.Find<TTable>(item.Id);
                if (stored != null && stored.Value != item.Value)
                {
                    mDbAccess.Update(item);
                }
            }
        }
    }
}
