/*
 * Declares the read-only key info for the change log's plugin type column, with the same
 * id-splitting pattern as the other change log keys.
 */
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Controller;
using System;

namespace VELSANIA.Core.Main.ChangeLog
{
    public class ChangeLogKeyInfoPluginType : BaseChangeLogKeyInfo
    {
        public const string ID = "general/plugintype";

        public ChangeLogKeyInfoPluginType()
        {
            Id = ID;
            Group = string.Empty;
            ValueType = KeyValueDataHelper.GetStringKeyValueDataType(ValueDataType.String);
            ReadOnly = true;
            // Among the change log key infos shown, only this one sets KeyOrder explicitly.
            KeyOrder = 1;

            SetCategoryFromId();
            SetNameFromId();
        }
    }
}
