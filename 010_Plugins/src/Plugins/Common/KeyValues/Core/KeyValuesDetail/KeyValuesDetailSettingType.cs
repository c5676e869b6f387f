namespace VELSANIA.Plugins.Common.KeyValues.Core.Controller.KeyValuesDetail
{
    public enum KeyValuesDetailSettingType
    {
        ShowAdvancedKeyInfo = 0
    }
}
