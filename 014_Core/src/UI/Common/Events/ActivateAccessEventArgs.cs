/*
 * Carries whether a service access activation took effect, along with the caller's user state,
 * which is passed to the base.
 */
using System;
using VELSANIA.Core;

namespace VELSANIA.Plugins.ServiceAccess.Core
{
    public class ActivateAccessEventArgs : BaseEventArgs
    {
        public Boolean Activated { get; set; }

        public ActivateAccessEventArgs(object userState)
            : base(userState)
        {

        }
    }
}
