using VELSANIA.Core;
using VELSANIA.Plugins.Layer.Core.Model;

namespace VELSANIA.Plugins.Layer.Core.Controller
{
    public class LayerEventArgs : BaseEventArgs
    {
        public LayerEventArgs(object userState)
            : base(userState)
        {
        }

        public LayerDataSet LayerTableData { get; set; }
    }
}
