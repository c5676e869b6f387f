/*
 * Declares a contract for objects that supply a key-info controller and update a refresh flag.
 */
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;

namespace VELSANIA.Plugins.Common.KeyValues.UI.Helper
{
    public interface IKeyInfoSubscriber
    {
        IKeyInfoController GetKeyInfoController(object obj = null);
        void UpdateRefreshFlag(object obj = null);
    }
}
