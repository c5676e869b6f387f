/*
 * Event data that carries the change log count, NewCount, along with the base class's user state.
 */
using VELSANIA.Core.Helpers;

namespace VELSANIA.Core.Main.ChangeLog
{
    public class ChangeLogCountUpdatedEventArgs : BaseEventArgs
    {
        public int NewCount { get; set; }

        public ChangeLogCountUpdatedEventArgs(object userState) : base(userState)
        {
        }
    }
}
