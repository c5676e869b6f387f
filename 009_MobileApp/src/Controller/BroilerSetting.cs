/*
 * Names the two broiler display settings, numbered zero and one.
 */
using VELSANIA.Core;
using VELSANIA.Core.Helpers;

namespace VELSANIA.Plugins.Broiler.Core.Controller
{
    public enum BroilerSettingType
    {
        ShowAdvancedKeyInfo = 0,
        ShowPen = 1
    }
}
