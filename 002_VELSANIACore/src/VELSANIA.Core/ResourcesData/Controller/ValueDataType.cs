using System.Runtime.Serialization;

namespace VELSANIA.Core.ResourcesData.Controller
{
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
        Live,
        // The Climate and Layer pages' names: a numeric value that holds true/false is edited as a Boolean
        Bool = Boolean,
        BoolList = Numeric,
        DoubleState = Numeric
    }
}
