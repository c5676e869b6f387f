using Plugins.Alarm.Core.Operation;

namespace VELSANIA.Plugins.Alarm.Core
{
    /// <summary>
    /// What the alarm plugin keeps while the user works in it.
    /// </summary>
    public class AlarmPluginState
    {
        public AlarmOperationController OperationController { get; private set; }

        public AlarmPluginState()
        {
            Reset();
        }

        public void Reset()
        {
            OperationController = new AlarmOperationController();
        }
    }
}
