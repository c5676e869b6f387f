using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Plugins.Survey.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Controller
{
    public class DashboardEventArgs : BaseEventArgs
    {
        public DashboardEventArgs(object userState)
            : base(userState)
        {
        }

        public List<KeyValueDataSet> KeyValueData { get; set; }
    }
}
