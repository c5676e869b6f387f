using Common.System;
using Common.Util;
using Android.OS;
using Android.App;
using Android.Util;

namespace Common.System
{
    /// <summary>
    /// WorkQueue states
    /// </summary>
    public enum WorkQueueState
    {
        /// <summary>
        /// Not started yet or after shutdown
        /// </summary>
        NotStart,
        /// <summary>
        /// Idle state
        /// </summary>
        Idle,
        /// <summary>
        /// Worker state
        /// </summary>
        Working,
    }
}
