/*
 * Declares removal of change-log entries whose status matches any in the given list, with an event
 * for removed data.
 */
using System;
using System.Collections.Generic;

namespace VELSANIA.Core.Main.ChangeLog
{
    public interface IRemoveChangeLogController
    {
        event Action<object> OnDataRemoved;

        void RemoveByStatus(IEnumerable<ChangesStatus> statusList);
    }
}
