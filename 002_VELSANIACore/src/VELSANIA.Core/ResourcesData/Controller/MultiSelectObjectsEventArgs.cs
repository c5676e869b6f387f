/*
 * Event arguments that carry a list of selected object info; the newer class starts with an empty
 * list, while the old one leaves Data null until set.
 */
namespace VELSANIA.Core.ResourcesData.Controller
{
    using System.Collections.Generic;

    using VELSANIA.Core.ResourcesData.Model;

    public class MultiSelectObjectsOldEventArgs : BaseEventArgs
    {
        public List<SelectObjectsInfoOld> Data { get; set; }

        public MultiSelectObjectsOldEventArgs(object userState) : base(userState)
        {
        }
    }

    public class MultiSelectObjectsEventArgs : BaseEventArgs
    {
        public List<SelectObjectsInfo> Data { get; set; }

        public MultiSelectObjectsEventArgs(object userState) : base(userState)
        {
            Data = new List<SelectObjectsInfo>();
        }
    }
}
