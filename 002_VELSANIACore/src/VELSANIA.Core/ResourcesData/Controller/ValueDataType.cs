using System.Runtime.Serialization;

namespace VELSANIA.Core.ResourcesData.Controller
{
    /// <summary>
    /// Only members marked [EnumMember] (0 to 10) are part of the data contract; Link and Live have
    /// no marked member of their own number.
    /// </summary>
    [DataContract]
    public enum ValueDataType
    {
        [EnumMember]
        String,

        [EnumMember]
        Numeric,

        [EnumMember]
        Boolean,

        [EnumMember]
        Date,

        [EnumMember]
        Time,

        [EnumMember]
        Datetime,

        [EnumMember]
        Enum,

        [EnumMember]
        Object,

        [EnumMember]
        Array,

        [EnumMember]
        Node,

        [EnumMember]
        Invalid,

        STRING = String,
        Live = Invalid + 2,
        // The Climate and Layer pages' names: a numeric value that holds true/false is edited as a Boolean
        Bool = Boolean,
        BoolList = Numeric,
        DoubleState = Numeric,
        // Other names of the types above, and two the server parser never gives
        Number = Numeric,
        Double = Numeric,
        NumericValue = Numeric,
        DateTime = Datetime,
        DateTimeValue = Datetime,
        DateValue = Date,
        TimeValue = Time,
        StringValue = String,
        BooleanValue = Boolean,
        EnumString = Enum,
        EnumList = Enum,
        EnumListValue = Enum,
        ObjectList = Object,
        ObjListValue = Object,
        OrgHistoryList = Array,
        TYPE_GROUP_CONTAINER = Node,
        ucaGroup = Node,
        ContainerGroup = Node,
        Unknown = Invalid,
        /// <summary>
        /// Link is 11 and Live is 12. A member added right after Invalid without a value would take
        /// 11 and equal Link.
        /// </summary>
        Link = Invalid + 1,
        Url = Link,
        // The Survey page's name of the numeric type above (a value holding true/false is edited as a Boolean)
        Int = Numeric
    }
}
