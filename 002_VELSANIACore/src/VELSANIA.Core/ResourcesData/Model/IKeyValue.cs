using System.Runtime.Serialization;

namespace VELSANIA.Core.ResourcesData.Model
{
    public interface IObjKeyValue
    {
        string Id { get; set; }

        string ObjId { get; set; }

        string KeyInfoId { get; set; }

        string Display { get; set; }

        string Value { get; set; }

        int Precision { get; set; }

        string TypeDescriptor { get; set; }

        string UnitId { get; set; }

        string UnitSymbol { get; set; }

        string UnitAlignment { get; set; }

        string TimeStamp { get; set; }

        string Description { get; set; }

        string Icon { get; set; }

        string Color { get; set; }

        string Min { get; set; }

        string Max { get; set; }

        string NodeType { get; set; }

        string NodeParent { get; set; }

        /// <summary>
        /// This is an int, not the ReadOnlyFlag enum below (None 0, True 1, False 2).
        /// </summary>
        int ReadOnlyFlag { get; set; }

        KeyValueStatus Status { get; set; }
    }

    /// <summary>
    /// True is 1 and False is 2, so a cast from a 0/1 flag gives None or True, never False.
    /// </summary>
    public enum ReadOnlyFlag
    {
        None,
        True,
        False
    }

    /// <summary>
    /// Pending 1 and Failed 3 match ChangesStatus, but Executing is 2 here and 4 there, so convert
    /// between the two by name, not by cast.
    /// </summary>
    public enum KeyValueStatus
    {
        Normal,
        Pending,
        Executing,
        Failed,

        // Other names: a value set offline waits (Pending); one being sent is Online/Active
        None = Normal,
        Offline = Pending,
        Online = Executing,
        Active = Executing
    }

    #region Entity Type Section

    // OCL_OCTypeSectionInfo shouldn't be use as ref anymore;  use ISectionType to ref
    // OCL_KeyInfoSection shouldn't be use as ref anymore;  use ISectionType & ISectionKey to ref 
    // Even SectionT says "Type", since it use only id & order value, class instance is reused for ISectionKey
    // ISectionKey & ISectionKey have same field data

    [DataContract]
    public enum SectionType
    {
        [EnumMember]
        Category,

        [EnumMember]
        CategoryAndGroup,

        [EnumMember]
        None
    }

    #endregion Entity Type Section
}
