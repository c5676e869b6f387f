/*
 * Event arguments that pass a parsed KeyInfoData tree to listeners, together with the caller's
 * user state.
 */
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Controller
{
    public class KeyInfoEventArgs : BaseEventArgs
    {
        public KeyInfoEventArgs(object userState) : base(userState)
        {

        }
        public KeyInfoData KeyInfoData { get; set; }
    }
}
