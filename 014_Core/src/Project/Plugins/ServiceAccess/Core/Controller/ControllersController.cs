/*
 * Fetches controllers from the server, caches them in the local database and tells listeners.
 * GetAllControllers queues a security access command, plus the applications and controllers
 * commands when refresh is true. It runs them in order on the request thread, then reads
 * ControllersView from the cache and raises OnControllersData on the respond thread.
 * GetControllersCommand replaces the controller, controller-application and controller-location
 * cache tables with the parsed response. GenerateSampleData fills the controller and location
 * tables with two fixed controllers without any request.
 */
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Core.Main.Security.Model;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Plugins.ServiceAccess.Core.DataProvider.Entity;
using VELSANIA.Plugins.ServiceAccess.Core.Model;
using VELSANIA.Plugins.ServiceAccess.Core.Parser;
using System;
using System.Collections;
using System.Collections.Generic;

namespace VELSANIA.Plugins.ServiceAccess.Core.Controller
{
    public class ControllersEventArgs : BaseEventArgs
    {
        public ControllersEventArgs(object userState)
            : base(userState)
        {
        }

        /// <summary>
        /// Only this assembly sets the controllers. Listeners receive the cached view, not the raw
        /// response.
        /// </summary>
        public IEnumerable<ControllersView> Controllers { get; internal set; }
    }

    public class GetControllersCommand : APICommand
    {
        public GetControllersCommand()
        {
            APIName = "GetControllers";
        }

        protected override object APICall()
        {
            // Passes itself as userState, so HandleOnCompleted can bind the response to this
            // command.
            return ServiceAccessEntity.Instance.GetControllers(this, HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            // All three tables are cleared before parsing, so the cache holds only the latest
            // response. If parsing returns nothing or throws, the tables stay empty.
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<ControllersCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<ControllerApplicationCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<ControllerLocationCacheTable>();

            List<ControllersCacheTable> controllers = ServiceAccessDataParser.Instance.ParseControllers(Result.Value);
            if (controllers.Count > 0)
            {
                // Controller rows are saved first, then each controller's application and location
                // rows. Empty child lists are skipped.
                CoreManager.Instance.ServerDb.DbAccess.SaveItems<ControllersCacheTable>(controllers);
                foreach (ControllersCacheTable controller in controllers)
                {
                    if (controller.Applications.Count > 0)
                    {
                        CoreManager.Instance.ServerDb.DbAccess.SaveItems<ControllerApplicationCacheTable>(controller.Applications);
                    }
                    if (controller.Locations.Count > 0)
                    {
                        CoreManager.Instance.ServerDb.DbAccess.SaveItems<ControllerLocationCacheTable>(controller.Locations);
                    }
                }
            }
        }
    }

    public class ServiceAccessMainController : IRequestRespond
    {
        /// <summary>
        /// Raised on the respond thread with the cached controllers after the queued commands
        /// finish.
        /// </summary>
        public event EventHandler<ControllersEventArgs> OnControllersData;
        /// <summary>
        /// Raised on the respond thread before any queued command executes.
        /// </summary>
        public event Action OnControllersDataLoading;

        public void CancelRequests()
        {
            this.CancelPendingRequests();
        }

        /// <summary>
        /// With refresh false, only the security access command is queued, and listeners get
        /// whatever controllers are already cached.
        /// </summary>
        public void GetAllControllers(bool refresh = true)
        {
            BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();

            // The security access command goes into param before the applications and controllers
            // commands.
            SecurityAccessController.AddCommand(param);

            if (refresh == true)
            {
                param.Commands.Add("GetApplicationsCommand", new GetApplicationsCommand());
                param.Commands.Add("GetControllersCommand", new GetControllersCommand());
            }

            // GetAllControllersAction runs on the request thread, and CancelAction runs if the
            // request is cancelled.
            this.BeginInvokeOnRequestThread(GetAllControllersAction, CancelAction, param);
        }

        private void GetAllControllersAction(BackgroundThreadRequestParam param)
        {
            this.BeginInvokeOnRespondThread(() =>
            {
                if (OnControllersDataLoading != null)
                {
                    OnControllersDataLoading();
                }
            });

            // Commands run synchronously, one after another. A cancelled result ends the action
            // with no OnControllersData event. A command that fails without being cancelled does
            // not stop the loop.
            foreach (KeyValuePair<string, APICommand> kvpCommand in param.Commands)
            {
                kvpCommand.Value.Execute();

                // If cancelled, just kill all actions at this point.
                if (kvpCommand.Value.Result.IsCancelled)
                {
                    return;
                }
            }

            // The controllers are read from the cache even when a command failed, so listeners
            // still get the last stored data, with param's state and error data attached.
            ControllersEventArgs args = new ControllersEventArgs(this);
            args.Controllers = GetControllersFromDb();
            args.State = param.GetState();
            args.ErrData = param.GetErrorData();

            // args is built on the request thread and delivered on the respond thread.
            this.BeginInvokeOnRespondThread(() =>
            {
                if (OnControllersData != null)
                {
                    OnControllersData(this, args);
                }
            });
        }

        private IEnumerable<ControllersView> GetControllersFromDb()
        {
            return CoreManager.Instance.ServerDb.DbAccess.GetView<ControllersView>();
        }

        private void CancelAction(BackgroundThreadRequestParam param)
        {
            // Cancels every command queued in param, which then report IsCancelled and end the
            // loop in GetAllControllersAction.
            param.CancelCommands();
        }

        /// <summary>
        /// Runs on the calling thread and makes no server request. Only the controllers and
        /// locations tables are cleared. State and ErrData on the event args are left unset.
        /// </summary>
        public void GenerateSampleData()
        {
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<ControllersCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<ControllerLocationCacheTable>();

            List<ControllersCacheTable> controllers = GenerateControllers();
            if (controllers.Count > 0)
            {
                CoreManager.Instance.ServerDb.DbAccess.SaveItems<ControllersCacheTable>(controllers);
                foreach (ControllersCacheTable controller in controllers)
                {
                    if (controller.Locations.Count > 0)
                    {
                        CoreManager.Instance.ServerDb.DbAccess.SaveItems<ControllerLocationCacheTable>(controller.Locations);
                    }
                }
            }

            ControllersEventArgs args = new ControllersEventArgs(this);
            args.Controllers = GetControllersFromDb();

            this.BeginInvokeOnRespondThread(() =>
            {
                if (OnControllersData != null)
                {
                    OnControllersData(this, args);
                }
            });
        }

        /// <summary>
        /// Two fixed controllers with ServiceAccess set. Each location row's Id equals its
        /// controller's Id ("1" or "2"), which links the row to that controller.
        /// </summary>
        private List<ControllersCacheTable> GenerateControllers()
        {
            List<ControllersCacheTable> controllers = new List<ControllersCacheTable>();
            ControllersCacheTable cont1 = new ControllersCacheTable();
            cont1.Id = "1";
            cont1.Name = "DOL 539";
            List<ControllerLocationCacheTable> locations1 = new List<ControllerLocationCacheTable>();
            ControllerLocationCacheTable loc1 = new ControllerLocationCacheTable();
            loc1.Id = "1";
            loc1.Location = "d0f985ef-0fcc-4898-a566-ea70a14cd086.H0";
            locations1.Add(loc1);
            ControllerLocationCacheTable loc2 = new ControllerLocationCacheTable();
            loc2.Id = "1";
            loc2.Location = "d0f985ef-0fcc-4898-a566-ea70a14cd086.H1";
            locations1.Add(loc2);
            cont1.Locations = locations1;
            cont1.ServiceAccess = true;
            controllers.Add(cont1);

            ControllersCacheTable cont2 = new ControllersCacheTable();
            cont2.Id = "2";
            cont2.Name = "DOL 521";
            List<ControllerLocationCacheTable> locations2 = new List<ControllerLocationCacheTable>();
            ControllerLocationCacheTable loc3 = new ControllerLocationCacheTable();
            loc3.Id = "2";
            loc3.Location = "d0f985ef-0fcc-4898-a566-ea70a14cd086.H0";
            locations2.Add(loc3);
            ControllerLocationCacheTable loc4 = new ControllerLocationCacheTable();
            loc4.Id = "2";
            loc4.Location = "d0f985ef-0fcc-4898-a566-ea70a14cd086.H2";
            locations2.Add(loc4);
            cont2.Locations = locations2;
            cont2.ServiceAccess = true;
            controllers.Add(cont2);

            return controllers;
        }

    }

}
