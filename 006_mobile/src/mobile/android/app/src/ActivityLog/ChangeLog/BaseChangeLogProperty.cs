using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.ResourcesData.Controller;

namespace VELSANIA.UI.Main.ChangeLog
{
    /// <summary>
    /// Class that refers to a simple property/value
    /// </summary>
    public abstract class BaseChangeLogProperty
    {
        /// <summary>
        /// The display name of the property (ex. Time)
        /// </summary>
        public abstract string DisplayName
        {
            get;
        }

        /// <summary>
        /// The display value of the property (ex. 9/1/2015 11:39pm)
        /// </summary>
        public abstract string DisplayValue
        {
            get;
        }

        /// <summary>
        /// The changes info to be used to get the display property and vale
        /// </summary>
        /// <value>The changes info.</value>
        public MasterChangesTable ChangesInfo { get; set; }

        public BaseChangeLogProperty()
        {
        }

        /// <summary>
        /// Overrides must call this so that ChangesInfo is set. Until then, the null-checked
        /// DisplayValue getters return their fallback.
        /// </summary>
        public virtual void Initialize(MasterChangesTable changesInfo)
        {
            ChangesInfo = changesInfo;
        }
    }

    /// <summary>
    /// DisplayValue is empty until Initialize supplies a row. DisplayName is left to subclasses.
    /// </summary>
    public abstract class BaseChangeLogPropertyObjInfo : BaseChangeLogProperty
    {
        public override string DisplayValue
        {
            get
            {
                if (ChangesInfo != null)
                {
                    return ChangesInfo.ObjectInfo;
                }
                return string.Empty;
            }
        }

        public BaseChangeLogPropertyObjInfo() :
            base()
        {

        }
    }
}
