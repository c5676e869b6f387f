/*
 * Describes the change log's key columns. Each concrete key info sets a fixed "category/name" id,
 * marks itself read-only, and then derives Category and Name from that id through the two base
 * helpers. Those helpers read Id, so every constructor must assign Id before calling them.
 */
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using System;

namespace VELSANIA.Core.Main.ChangeLog
{
    public abstract class BaseChangeLogKeyInfo : KeyInfosView
    {
        public BaseChangeLogKeyInfo()
        {
        }

        /// <summary>
        /// Category is the text before the first '/'. For example, "error/errorcode" gives "error".
        /// An id with no slash gives the whole id, and a null or empty id is copied unchanged.
        /// </summary>
        protected void SetCategoryFromId()
        {
            Category = Id;
            if (!string.IsNullOrEmpty(Id))
            {
                var splitId = Id.Split('/');
                Category = splitId[0];
            }
        }

        /// <summary>
        /// Name is the second segment only. "error/retrycount" gives "retrycount", "a/b/c" gives
        /// "b", and an id with no slash or an empty id becomes the name itself.
        /// </summary>
        protected void SetNameFromId()
        {
            Name = Id;
            if (!string.IsNullOrEmpty(Id))
            {
                var splitId = Id.Split('/');
                if (splitId.Length > 1)
                {
                    Name = splitId[1];
                }
            }
        }
    }

    /// <summary>
    /// Retry count is declared as a numeric value type, unlike the string-typed general keys.
    /// </summary>
    public class ChangeLogKeyInfoRetryCount : BaseChangeLogKeyInfo
    {
        public const string ID = "error/retrycount";

        public ChangeLogKeyInfoRetryCount()
        {
            Id = ID;
            Group = string.Empty;
            ValueType = KeyValueDataHelper.GetStringKeyValueDataType(VELSANIA.Core.ResourcesData.Controller.ValueDataType.Numeric);
            ReadOnly = true;

            SetCategoryFromId();
            SetNameFromId();
        }
    }

    public class ChangeLogKeyInfoObjId : BaseChangeLogKeyInfo
    {
        public const string ID = "detail/objectid";

        public ChangeLogKeyInfoObjId()
        {
            Id = ID;
            Group = string.Empty;
            // The object id key is declared with the Object value type rather than String.
            ValueType = KeyValueDataHelper.GetStringKeyValueDataType(VELSANIA.Core.ResourcesData.Controller.ValueDataType.Object);
            ReadOnly = true;

            SetCategoryFromId();
            SetNameFromId();
        }
    }

    public class ChangeLogKeyInfoErrorCode : BaseChangeLogKeyInfo
    {
        public const string ID = "error/errorcode";

        public ChangeLogKeyInfoErrorCode()
        {
            Id = ID;
            Group = string.Empty;
            ValueType = KeyValueDataHelper.GetStringKeyValueDataType(VELSANIA.Core.ResourcesData.Controller.ValueDataType.Numeric);
            ReadOnly = true;

            SetCategoryFromId();
            SetNameFromId();
        }
    }

    public class ChangeLogKeyInfoErrorMessage : BaseChangeLogKeyInfo
    {
        public const string ID = "error/errormessage";

        public ChangeLogKeyInfoErrorMessage()
        {
            Id = ID;
            Group = string.Empty;
            ValueType = KeyValueDataHelper.GetStringKeyValueDataType(VELSANIA.Core.ResourcesData.Controller.ValueDataType.String);
            ReadOnly = true;

            SetCategoryFromId();
            SetNameFromId();
        }
    }
}
