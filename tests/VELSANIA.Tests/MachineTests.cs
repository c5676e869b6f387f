using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Core.Main.TaskScheduler;
using VELSANIA.Core.States;
using Xunit;

namespace VELSANIA.Tests
{
    [Collection("app")]
    public class MachineTests : IRequestRespond
    {
        readonly ICoreMachine mMachine = TestApp.Machine;

        // As the app's scheduler, whose Unbind (at a logout) waits for its thread, while a task reads the machine's state
        class SchedulerWhoseThreadReadsTheState : ITaskScheduler
        {
            readonly ICoreMachine mMachine;
            readonly ITaskScheduler mScheduler;
            public bool TaskEnded;

            public SchedulerWhoseThreadReadsTheState(ICoreMachine machine)
            {
                mMachine = machine;
                mScheduler = machine.TaskScheduler;
                machine.GetType().GetProperty("TaskScheduler").SetValue(machine, this);
            }

            public Dictionary<string, ITask> Tasks => mScheduler.Tasks;
            public void Bind(string nameSpace) => mScheduler.Bind(nameSpace);
            public void ResetExpiry() => mScheduler.ResetExpiry();

            public void Unbind()
            {
                var task = new Thread(() => _ = mMachine.State.Name);
                task.Start();
                TaskEnded = task.Join(5000);
                mScheduler.Unbind();
                mMachine.GetType().GetProperty("TaskScheduler").SetValue(mMachine, mScheduler);
            }
        }

        public MachineTests()
        {
            TestApp.Disconnect();
        }

        [Fact]
        public void DemoLogin_LoadsTheFarm_StartsThePlugins_AndDisconnectReturnsToIdle_WhileTheTaskThreadReadsTheState()
        {
            TestApp.ConnectToDemoFarm();

            var db = CoreManager.Instance.ServerDb.DbAccess;
            Assert.True(mMachine.IsMock);
            Assert.Equal(4, db.GetAllItems<LocationsCacheTable>().Count);
            Assert.Contains(db.GetAllItems<UnitsTable>(), u => u.Id == "Celsius");
            Assert.Contains(db.GetAllItems<EnumsTable>(), e => e.Id == "VentilationMode");
            Assert.Equal("Demo Farm", CoreManager.Instance.ServerSettings.ServerName);
            Assert.NotNull(CoreManager.Instance.PluginHost);

            var scheduler = new SchedulerWhoseThreadReadsTheState(mMachine);
            TestApp.Disconnect();
            Assert.True(scheduler.TaskEnded);
            Assert.Null(CoreManager.Instance.PluginHost);
            Assert.Null(mMachine.Connection);
        }

        [Fact]
        public void RequestThread_AWorkThatThrowsIsCancelled_AndTheNextWorkStillRuns()
        {
            bool cancelled = false, nextRan = false;
            this.BeginInvokeOnRequestThread(() => throw new InvalidOperationException("no data"), () => cancelled = true);
            this.BeginInvokeOnRequestThread(() => nextRan = true, null);

            Assert.True(TestApp.WaitFor(() => nextRan));
            Assert.True(cancelled);
        }

        [Fact]
        public void ServerThatDoesNotAnswer_EndsIdleWithTheConnectionError()
        {
            mMachine.Connect("http://127.0.0.1:1", "user", "password");

            Assert.True(TestApp.WaitFor(() => mMachine.State.Name == SystemCoreState.CsIdle && mMachine.State.Error != null));
            Assert.False(mMachine.IsMock);
            Assert.Equal((int)ResultErrorCode.WebAccessFailed, mMachine.State.Error.Code);
        }

        [Fact]
        public void AutoLogout_RaisesInactivityAfterTheSetTime_AndATouchPutsItOff()
        {
            var settings = CoreManager.Instance.AppSettings;
            settings.AutoLogoutRate = 300;
            settings.Update();
            int raised = 0;
            Action onInactivity = () => Interlocked.Increment(ref raised);
            mMachine.OnUserInactivity += onInactivity;
            try
            {
                TestApp.ConnectToDemoFarm();
                for (int i = 0; i < 5; i++)
                {
                    Thread.Sleep(100);
                    mMachine.HandleOnUserInteraction();
                }
                Assert.Equal(0, raised);
                Assert.False(mMachine.IsAutoLogoutTimerExpired());

                Assert.True(TestApp.WaitFor(() => raised == 1, 3));
                Assert.True(mMachine.IsAutoLogoutTimerExpired());
            }
            finally
            {
                mMachine.OnUserInactivity -= onInactivity;
                settings.AutoLogoutRate = -1;
                settings.Update();
            }
        }
    }
}
