using VELSANIA.Core;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Session.Model;

namespace VELSANIA.Plugins.Broiler.Core.Controller
{
    public enum BroilerSettingType
    {
        ShowAdvancedKeyInfo = 0,
        ShowPen = 1
    }
}
