/*
 * Event arguments for multi-edit results: lists of edited data, the property list of a selected
 * object type, and older variants that carry key info views. Each passes its user state to
 * BaseEventArgs and leaves its data property null until it is set.
 */
namespace VELSANIA.Core.ResourcesData.Controller.MultiEdit
{
    using System.Collections.Generic;

    using VELSANIA.Core.ResourcesData.Model;

    public class MultiEditEventArgs<TMultiData> : BaseEventArgs
    {
        public IEnumerable<TMultiData> MultiData { get; set; }

        public MultiEditEventArgs(object userState) : base(userState)
        {
        }
    }

    public class MultiEditSelectKeyValuesEventArgs<TObjTable> : BaseEventArgs
    {
        public List<BaseObjProperty<TObjTable>> PropertyList { get; set; }

        public MultiEditSelectKeyValuesEventArgs(object userState) : base(userState)
        {
        }
    }

    public class MultiEditOldEventArgs<TMultiData> : BaseEventArgs
    {
        public IEnumerable<TMultiData> MultiData { get; set; }

        public MultiEditOldEventArgs(object userState) : base(userState)
        {
        }
    }

    public class MultiEditSelectKeyValuesOldEventArgs : BaseEventArgs
    {
        public IEnumerable<KeyInfosView> KeyInfos { get; set; }

        public MultiEditSelectKeyValuesOldEventArgs(object userState) : base(userState)
        {
        }
    }
}
