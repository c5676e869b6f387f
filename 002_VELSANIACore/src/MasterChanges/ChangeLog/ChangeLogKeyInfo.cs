/*
 * Declares the read-only key infos for the change log's general and detail columns. Each one is a
 * fixed "category/name" id plus a value type. The property classes build their metadata from these
 * ID constants, or in the detail cases from identical literal strings, so an id change must be
 * made in both places.
 */
using VELSANIA.Core.Helpers;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.Main.ChangeLog
{
    /// <summary>
    /// ChangeLogChangeTypeProperty takes its metadata Id, Category and Name from this ID.
    /// </summary>
    public class ChangeLogKeyInfoChangeType : BaseChangeLogKeyInfo
    {
        public const string ID = "general/changetype";

        public ChangeLogKeyInfoChangeType()
        {
            // Id must be set before the two Set calls below, because they split Id.
            Id = ID;
            Group = string.Empty;
            ValueType = KeyValueDataHelper.GetStringKeyValueDataType(ValueDataType.String);
            ReadOnly = true;

            SetCategoryFromId();
            SetNameFromId();
        }
    }

    /// <summary>
    /// The id key is declared as String even though the row's Id is an integer.
    /// </summary>
    public class ChangeLogKeyInfoId : BaseChangeLogKeyInfo
    {
        public const string ID = "general/id";

        public ChangeLogKeyInfoId()
        {
            Id = ID;
            Group = string.Empty;
            ValueType = KeyValueDataHelper.GetStringKeyValueDataType(ValueDataType.String);
            ReadOnly = true;

            SetCategoryFromId();
            SetNameFromId();
        }
    }

    /// <summary>
    /// Last update is declared as String. The row stores the date as formatted text.
    /// </summary>
    public class ChangeLogKeyInfoLastUpdate : BaseChangeLogKeyInfo
    {
        public const string ID = "general/lastupdate";

        public ChangeLogKeyInfoLastUpdate()
        {
            Id = ID;
            Group = string.Empty;
            ValueType = KeyValueDataHelper.GetStringKeyValueDataType(ValueDataType.String);
            ReadOnly = true;

            SetCategoryFromId();
            SetNameFromId();
        }
    }

    /// <summary>
    /// ChangeLogNewValueProperty spells this id as a literal instead of using ID, so the two must
    /// stay equal.
    /// </summary>
    public class ChangeLogKeyInfoNewValue : BaseChangeLogKeyInfo
    {
        public const string ID = "detail/newvalue";

        public ChangeLogKeyInfoNewValue()
        {
            Id = ID;
            Group = string.Empty;
            ValueType = KeyValueDataHelper.GetStringKeyValueDataType(ValueDataType.String);
            ReadOnly = true;

            SetCategoryFromId();
            SetNameFromId();
        }
    }

    /// <summary>
    /// ChangeLogObjInfoProperty repeats this id as a literal, so a change here must be copied
    /// there.
    /// </summary>
    public class ChangeLogKeyInfoObjInfo : BaseChangeLogKeyInfo
    {
        public const string ID = "detail/objinfo";

        public ChangeLogKeyInfoObjInfo()
        {
            Id = ID;
            Group = string.Empty;
            ValueType = KeyValueDataHelper.GetStringKeyValueDataType(ValueDataType.String);
            ReadOnly = true;

            SetCategoryFromId();
            SetNameFromId();
        }
    }

    /// <summary>
    /// ChangeLogOldValueProperty repeats this id as a literal, so a change here must be copied
    /// there.
    /// </summary>
    public class ChangeLogKeyInfoOldValue : BaseChangeLogKeyInfo
    {
        public const string ID = "detail/oldvalue";

        public ChangeLogKeyInfoOldValue()
        {
            Id = ID;
            Group = string.Empty;
            ValueType = KeyValueDataHelper.GetStringKeyValueDataType(ValueDataType.String);
            ReadOnly = true;

            SetCategoryFromId();
            SetNameFromId();
        }
    }

    /// <summary>
    /// ChangeLogStatusProperty's metadata takes its Id and its split Category and Name from this
    /// ID.
    /// </summary>
    public class ChangeLogKeyInfoStatus : BaseChangeLogKeyInfo
    {
        public const string ID = "general/status";

        public ChangeLogKeyInfoStatus()
        {
            Id = ID;
            Group = string.Empty;
            ValueType = KeyValueDataHelper.GetStringKeyValueDataType(ValueDataType.String);
            ReadOnly = true;

            SetCategoryFromId();
            SetNameFromId();
        }
    }

    /// <summary>
    /// ChangeLogTypeProperty's metadata takes its Id and its split Category and Name from this ID.
    /// </summary>
    public class ChangeLogKeyInfoType : BaseChangeLogKeyInfo
    {
        public const string ID = "general/type";

        public ChangeLogKeyInfoType()
        {
            Id = ID;
            Group = string.Empty;
            ValueType = KeyValueDataHelper.GetStringKeyValueDataType(ValueDataType.String);
            ReadOnly = true;

            SetCategoryFromId();
            SetNameFromId();
        }
    }
}
