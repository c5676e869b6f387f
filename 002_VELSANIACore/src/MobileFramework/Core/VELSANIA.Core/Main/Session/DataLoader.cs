/*
 * Loads the server's shared reference data into the local server database, picking a path from the
 * major API version. Version 1 runs a fixed name and locations fetch, then writes hard-coded
 * plugin and culture rows. Later versions first fetch the plugin list and require a location
 * plugin. They then fetch the user profile to set the culture when that plugin is listed, and
 * finally run a batch of commands chosen by the listed plugins. Each stage runs as a closure on
 * the request thread, paired with a closure that cancels its commands. Each path ends in one
 * LoadDataCompleted call with null or the failing command's error, except when a command stops
 * without an error, such as on cancellation, where no call is made.
 */
using VELSANIA.Core.Error;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Session.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Common.Util;
using VELSANIA.Core.Main.Language;
using VELSANIA.Core.Plugins;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.Core.Main.Session
{
    public class DataLoader : IDataLoader, IRequestRespond
    {
        /// <summary>
        /// Used once, after the user profile has loaded, to match the server culture against
        /// ClientSupportedLocaleIds.
        /// </summary>
        private LanguageController mLanguageController = new LanguageController();

        public string[] ClientSupportedLocaleIds { get; private set; }

        /// <summary>
        /// Must run before LoadData for the culture step to happen; while ClientSupportedLocaleIds
        /// is null, the server culture is never processed.
        /// </summary>
        public void Initialize(string[] clientSupportedLocaleIds)
        {
            ClientSupportedLocaleIds = clientSupportedLocaleIds;
        }

        /// <summary>
        /// Raised with this loader as sender and null error data on success. It is invoked from
        /// inside the request-thread closures, so handlers run there.
        /// </summary>
        public Action<object, ErrorData> LoadDataCompleted;

        public void CancelAllRequests()
        {
            this.CancelPendingRequests();
        }

        /// <summary>
        /// Only the major number matters: API 1.x takes the fixed version 1 path, while 2.0 or 3.5
        /// both take the plugin-driven path.
        /// </summary>
        public void LoadData()
        {
            bool isUsingAPIv1 = CoreManager.Instance.VersionManager.APIVersion.Major == 1;
            if (isUsingAPIv1)
            {
                LoadCommonDataV1();
            }
            else
            {
                LoadCommonDataV2Above();
            }
        }

        /// <summary>
        /// Runs GetNameCommand and then GetLocationsCommand in order. The first error stops the
        /// loop and is reported, and a cancelled command returns without raising the event.
        /// </summary>
        private void LoadCommonDataV1()
        {
            var commands = new List<APICommand>();
            commands.Add(new GetNameCommand());
            commands.Add(new GetLocationsCommand());

            this.BeginInvokeOnRequestThread(
                () =>
                {
                    ErrorData errData = null;

                    foreach (var command in commands)
                    {
                        command.Execute();

                        if (command.Result.HasError)
                        {
                            errData = command.ErrData;
                            break;
                        }
                        if (command.Result.IsCancelled)
                        {
                            return;
                        }
                    }

                    //Notify all required data has been loaded
                    if (errData == null)
                    {
                        // The fixed plugin and culture rows are written only when both commands
                        // succeeded, so a failed load leaves those tables as they were.
                        PopulateV1SupportedPlugins();
                        PopulateV1SupportedCultures();
                    }

                    // Raised for both outcomes; errData stays null only if every command completed
                    // without error.
                    LoadDataCompleted?.Invoke(this, errData);
                },
                () =>
                {
                    foreach (var command in commands)
                    {
                        command.Cancel();
                    }
                });
        }

        /// <summary>
        /// The plugin list must load first because every later step filters on the rows
        /// GetServerSupportedPluginsCommand saves.
        /// </summary>
        private void LoadCommonDataV2Above()
        {
            var command = new GetServerSupportedPluginsCommand();

            this.BeginInvokeOnRequestThread(
                () =>
                {
                    command.Execute();

                    // A result that is neither successful nor in error, such as a cancelled one,
                    // ends the load without raising LoadDataCompleted.
                    if (!command.Result.IsSuccess)
                    {
                        if (command.Result.HasError)
                        {
                            LoadDataCompleted?.Invoke(this, command.ErrData);
                        }
                        return;
                    }

                    // Read back from the database, which the command's ParseResult has just
                    // cleared and refilled.
                    var serverSupportedPlugins = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<ServerSupportedPluginsTable>();

                    // A server without an exact "LocationPlugin" entry is refused: a client-origin
                    // error with code 16384 is reported and nothing further loads.
                    bool isSupportedMinimumPlugin = serverSupportedPlugins.Any(i => i.Name == "LocationPlugin");
                    if (!isSupportedMinimumPlugin)
                    {
                        var errData = new ErrorData()
                        {
                            Code = 16384,
                            Origin = ErrorOrigin.Client
                        };

                        LoadDataCompleted?.Invoke(this, errData);
                        return;
                    }

                    LoadUserLanguage(serverSupportedPlugins);
                },
                () =>
                {
                    command.Cancel();
                });
        }

        /// <summary>
        /// Load language information from server and set to current mobile client
        /// </summary>
        /// <param name="serverSupportedPlugins"> Supported plugin in server</param>
        private void LoadUserLanguage(List<ServerSupportedPluginsTable> serverSupportedPlugins)
        {
            // With "BDUserProfilePlugin" listed, the profile fetch is queued and the rest of the
            // load continues from its closure. Otherwise the load moves straight to
            // LoadOtherCommonData on the current thread.
            bool isSupportedCurrentUserProfilePlugin = serverSupportedPlugins.Any(i => i.Name == "BDUserProfilePlugin");
            if (isSupportedCurrentUserProfilePlugin)
            {
                var loadCurrentUserCommand = new GetCurrentUserProfileCommand();

                this.BeginInvokeOnRequestThread(
                    () =>
                    {
                        //Get current user localization code from server
                        loadCurrentUserCommand.Execute();
                        if (!loadCurrentUserCommand.Result.IsSuccess)
                        {
                            if (loadCurrentUserCommand.Result.HasError)
                            {
                                LoadDataCompleted?.Invoke(this, loadCurrentUserCommand.ErrData);
                            }
                            return;
                        }

                        // Reads ServerSettings.Culture only after the profile command has run.
                        if (ClientSupportedLocaleIds != null)
                        {
                            mLanguageController.ProcessUserCultureInServer(CoreManager.Instance.ServerSettings.Culture, ClientSupportedLocaleIds);
                        }

                        LoadOtherCommonData(serverSupportedPlugins);
                    },
                    () =>
                    {
                        loadCurrentUserCommand.Cancel();
                    });
                // Returning here keeps LoadOtherCommonData from also running directly, which would
                // load the batch twice.
                return;
            }
            D.LogD("Current user profile plugin not supported");
            LoadOtherCommonData(serverSupportedPlugins);
        }

        /// <summary>
        /// Locations are always fetched, and the server time and time zone are always fetched last.
        /// Units, enums and users are added only when their plugin is listed. The BD pig app also
        /// adds cultures, equipment (plugin-gated) and applications. Other apps instead rebuild the
        /// culture table from local strings.
        /// </summary>
        private void LoadOtherCommonData(List<ServerSupportedPluginsTable> serverSupportedPlugins)
        {
            var commandList = new List<APICommand>();

            commandList.Add(new GetLocationsCommand());

            AddCommandIfServerSupported(commandList, new GetUnitsCommand(), "UnitPlugin", serverSupportedPlugins);
            AddCommandIfServerSupported(commandList, new GetEnumsCommand(), "EnumerationPlugin", serverSupportedPlugins);
            AddCommandIfServerSupported(commandList, new GetUsersCommand(), "UserPlugin", serverSupportedPlugins);

            if (CoreManager.Instance.IsBDPigApp())
            {
                AddCommandIfServerSupported(commandList, new GetCulturesCommand(), "BDCulturesPlugin", serverSupportedPlugins);
                AddCommandIfServerSupported(commandList, new GetLocationsEquipmentCommand(), "BDLocationPlugin", serverSupportedPlugins);
                commandList.Add(new GetApplicationsCommand());
            }
            else
            {
                // Runs right away on the calling thread, before the batch below is queued.
                PopulateV1SupportedCultures();
            }
            commandList.Add(new GetServerTimeCommand());
            commandList.Add(new GetServerTimeZoneCommand());

            this.BeginInvokeOnRequestThread(
                () =>
                {
                    ErrorData errData = null;

                    foreach (var command in commandList)
                    {
                        command.Execute();

                        // Time and time-zone failures are tolerated by falling back and
                        // continuing. Any other error stops the loop, so the commands after it
                        // never run.
                        if (command.Result.HasError)
                        {
                            // This match relies on each command's APIName equalling its class
                            // name.
                            if (command.APIName == nameof(GetServerTimeCommand))
                            {
                                CoreManager.Instance.Machine.ServerTimeDifference = 0;
                                continue;
                            }
                            if (command.APIName == nameof(GetServerTimeZoneCommand))
                            {
                                // The fallback uses the device zone's base offset, which ignores
                                // daylight saving; a UTC+1 device stores "01:00:00".
                                CoreManager.Instance.ServerSettings.ServerOffSet = TimeZoneInfo.Local.BaseUtcOffset.ToString();
                                CoreManager.Instance.ServerSettings.ServerTimeZoneName = TimeZoneInfo.Local.StandardName;
                                CoreManager.Instance.ServerSettings.Update();
                                continue;
                            }
                            errData = command.ErrData;
                            break;
                        }
                        if (command.Result.IsCancelled)
                        {
                            return;
                        }
                    }

                    //Notify all required data has been loaded
                    LoadDataCompleted?.Invoke(this, errData);
                },
                () =>
                {
                    foreach (var command in commandList)
                    {
                        command.Cancel();
                    }
                });
        }

        /// <summary>
        /// Matching is an exact, case-sensitive name comparison; the caller has already built the
        /// command even when it is not added.
        /// </summary>
        private void AddCommandIfServerSupported(List<APICommand> commandList, APICommand command, string requiredPlugin, List<ServerSupportedPluginsTable> serverSupportedPlugins)
        {
            var isSupported = serverSupportedPlugins.Any(i => i.Name == requiredPlugin);
            if (isSupported)
            {
                commandList.Add(command);
            }
        }

        /// <summary>
        /// Replaces the plugin table with four fixed version "1.0" rows, because the version 1 path
        /// has no plugin-list request. Only the location entry carries a features JSON array.
        /// </summary>
        private void PopulateV1SupportedPlugins()
        {
            var v1ServerSupportedPlugins = new List<ServerSupportedPluginsTable>();
            v1ServerSupportedPlugins.Add(new ServerSupportedPluginsTable()
            {
                Id = ServerPluginList.LOCATION_KV,
                Name = ServerPluginList.LOCATION_KV,
                Version = "1.0",
                Features = "[\"climate\",\"history\"]"
            });
            v1ServerSupportedPlugins.Add(new ServerSupportedPluginsTable()
            {
                Id = ServerPluginList.ALARM,
                Name = ServerPluginList.ALARM,
                Version = "1.0"
            });
            v1ServerSupportedPlugins.Add(new ServerSupportedPluginsTable()
            {
                Id = ServerPluginList.BATCH,
                Name = ServerPluginList.BATCH,
                Version = "1.0"
            });
            v1ServerSupportedPlugins.Add(new ServerSupportedPluginsTable()
            {
                Id = ServerPluginList.CAMERA,
                Name = ServerPluginList.CAMERA,
                Version = "1.0"
            });

            // The table is cleared, then initialized or upgraded, then saved, so the stored rows
            // are only the ones built here.
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<ServerSupportedPluginsTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<ServerSupportedPluginsTable>();
            CoreManager.Instance.ServerDb.DbAccess.SaveItems<ServerSupportedPluginsTable>(v1ServerSupportedPlugins, true);
        }

        /// <summary>
        /// Splits Strings.Locale on '|' (delimeter[0] selects the char overload of Split). For
        /// example, "en|fr" gives two rows whose Id and Name are the locale id and whose NativeName
        /// comes from GetLocaleName.
        /// </summary>
        private void PopulateV1SupportedCultures()
        {
            const string delimeter = "|";

            var v1ServerSupportedCultures = new List<CulturesTable>();

            var allSupportedCultures = Strings.Locale.Split(delimeter[0]);
            foreach (var culture in allSupportedCultures)
            {
                var nativeName = GetLocaleName(culture);
                v1ServerSupportedCultures.Add(new CulturesTable()
                {
                    Id = culture,
                    Name = culture,
                    NativeName = nativeName
                });
            }
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<CulturesTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<CulturesTable>();
            CoreManager.Instance.ServerDb.DbAccess.SaveItems<CulturesTable>(v1ServerSupportedCultures, true);
        }

        /// <summary>
        /// CultureInfo.GetCultureInfo throws CultureNotFoundException for an unknown id. Only the
        /// first character is upper-cased, so "français" becomes "Français", and an empty name is
        /// returned unchanged.
        /// </summary>
        private string GetLocaleName(string localeId)
        {
            var localeName = CultureInfo.GetCultureInfo(localeId).NativeName;
            if (!string.IsNullOrEmpty(localeName))
            {
                localeName = char.ToUpper(localeName[0]) + localeName.Substring(1);
            }
            return localeName;
        }
    }
}
