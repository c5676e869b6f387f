/*
 * Event arguments without data of their own; the controller fills the inherited State and ErrData
 * to report a finished save.
 */
using VELSANIA.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Controller
{
    public class KeyValuesActualEventArgs : BaseEventArgs
    {
        #region Constructor
        public KeyValuesActualEventArgs(object userState): base (userState)
        {
        }
        #endregion
    }
}
