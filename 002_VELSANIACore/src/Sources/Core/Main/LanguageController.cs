/*
 * Keeps the app's selected locale in step with the server's culture table and with the user's
 * profile on the server. SetCurrentLocale turns a locale prefix into a full culture name from
 * CulturesTable. It then queues a SetCurrentUserProfileCommand and runs it on the request thread
 * through SetCurrentLocaleAction, which raises OnLoading and then OnSetLocale on the respond
 * thread. GetCurrentLocaleDisplayName and GetSupportedLocale map locale codes to native names by
 * matching either the full name or only the language part against the same table.
 * ProcessUserCultureInServer and UpdateCurrentLocale write the chosen locale into AppSettings,
 * save it and pass it on to CoreManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Core.Main;
using VELSANIA.Core.Main.Language;
using VELSANIA.Core.Main.Session;
using VELSANIA.Core.ResourcesData.Controller;
using Common.Util;

namespace VELSANIA.Core.Main
{
    public class LanguageController : IRequestRespond
    {
        #region OnSetLocale Event

        /// <summary>
        /// handle set locale response event
        /// </summary>
        public event EventHandler<SetLocaleEventArgs> OnSetLocale;

        #endregion

        #region OnLoading Event

        /// <summary>
        /// handle loading event
        /// </summary>
        public event Action<Object> OnLoading;

        #endregion

        #region Constructors

        /// <summary>
        /// constructs a new instance
        /// </summary>
        public LanguageController()
        {
            /* Nothing to do */
        }

        #endregion

        #region Methods

        /// <summary>
        /// set current locale to server
        /// </summary>
        /// <param name="locale"></param>
        public void SetCurrentLocale(string locale)
        {
            // The profile starts as a copy of the current server settings, so every field except
            // Culture is sent back unchanged, and Culture also keeps its current value when no
            // table row matches.
            UserProfileData data = new UserProfileData
            {
                UserId = CoreManager.Instance.ServerSettings.UserId,
                UserName = CoreManager.Instance.ServerSettings.UserName,
                Culture = CoreManager.Instance.ServerSettings.Culture,
                UnitSystem = CoreManager.Instance.ServerSettings.UnitSystem
            };

            // Select the first matching culture for the selected locale
            List<CulturesTable> cultures = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<CulturesTable>();

            // The first row whose name starts with the locale wins, so table order decides between
            // candidates: for "en", a row "en-US" listed before "en-GB" is the one chosen.
            foreach (CulturesTable culture in cultures)
            {
                if (culture.Name.StartsWith(locale))
                {
                    data.Culture = culture.Name;
                    break;
                }
            }

            // Extra carries the requested locale, not the resolved culture name, through to the
            // OnSetLocale arguments.
            BackgroundThreadRequestParam backgroundReqParam = new BackgroundThreadRequestParam();

            // assign SetCurrentUserProfileCommand to apiCommandDictionary
            backgroundReqParam.Commands.Add(typeof(SetCurrentUserProfileCommand).Name, new SetCurrentUserProfileCommand(data));

            // set extra to locale string
            backgroundReqParam.Extra = locale;

            // call the mobility function to route this command to background-thread.
            this.BeginInvokeOnRequestThread(SetCurrentLocaleAction, CancelAction, backgroundReqParam);
        }

        /// <summary>
        /// get current locale display name
        /// </summary>
        /// <returns></returns>
        public string GetCurrentLocaleDisplayName()
        {
            string localeDisplayName = string.Empty;
            // Only the language part of the selected locale is compared, so "fr-CA" becomes "fr"
            // and takes the native name of the first row whose own language part is "fr", such as
            // "fr-FR"; with no such row the result stays empty.
            string language = CoreManager.Instance.AppSettings.SelectedLocale.Split('-')[0];
            List<CulturesTable> locales = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<CulturesTable>();

            foreach (CulturesTable localeItem in locales)
            {
                if (localeItem.Name.Split('-')[0] == language)
                {
                    localeDisplayName = localeItem.NativeName;
                    break;
                }
            }

            return localeDisplayName;
        }

        /// <summary>
        /// Get all supported locales
        /// </summary>
        public Dictionary<string, string> GetSupportedLocale(string[] clientSupportedLocales)
        {
            Dictionary<string, string> localeList = new Dictionary<string, string>();

            List<CulturesTable> locales = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<CulturesTable>();
            // With no culture rows the result is an empty dictionary, whatever the client offers.
            if (locales == null || locales.Count == 0)
            {
                return localeList;
            }

            // Each client locale maps to the first row that equals it exactly or whose language
            // part equals it: client "de" matches row "de-DE", but client "de-AT" matches only a
            // row named "de-AT". Client locales with no match are left out, and a repeated code
            // just overwrites its own entry.
            foreach (string locale in clientSupportedLocales)
            {
                foreach (CulturesTable localeItem in locales)
                {
                    bool match = false;
                    if (localeItem.Name == locale)
                    {
                        match = true;
                    }
                    else
                    {
                        string[] serverLocale = localeItem.Name.Split('-');
                        string serverLanguageName = serverLocale[0];
                        if (serverLanguageName == locale)
                        {
                            match = true;
                        }
                    }

                    if (match)
                    {
                        localeList[locale] = localeItem.NativeName;
                        break;
                    }
                }
            }

            return localeList;
        }

        /// <summary>
        /// Applies an exact client match first, then the culture's language part, and otherwise
        /// "en". Example: culture "pt-BR" with client ids {"pt", "en"} applies "pt"; an empty
        /// culture or a null id list falls through to "en".
        /// </summary>
        public void ProcessUserCultureInServer(string culture, string[] clientSupportedLocaleIds)
        {
            bool matchFound = false;
            if (!string.IsNullOrEmpty(culture) && clientSupportedLocaleIds != null)
            {
                if (clientSupportedLocaleIds.Any(i => i == culture))
                {
                    this.UpdateCurrentLocale(culture);
                    matchFound = true;
                }
                else
                {
                    string[] serverLocale = culture.Split('-');
                    string lang = serverLocale[0];
                    if (clientSupportedLocaleIds.Any(i => i == lang))
                    {
                        this.UpdateCurrentLocale(lang);
                        matchFound = true;
                    }
                }
            }

            if (!matchFound)
            {
                // If server does not support client culture, use the neutal culture "en"
                this.UpdateCurrentLocale("en");
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs on the request thread. Commands run in insertion order and the loop stops at the
        /// first cancelled one, but OnSetLocale is still raised afterwards, carrying the overall
        /// state and error data taken from param.
        /// </summary>
        private void SetCurrentLocaleAction(BackgroundThreadRequestParam param)
        {
            this.BeginInvokeOnRespondThread(() =>
            {
                // invoke the loading
                if (this.OnLoading != null)
                {
                    this.OnLoading(this);
                }
            });

            // execute all queued APIs in param, and then invoke OnSetLocale event with result status.
            foreach (var apiCommand in param.Commands)
            {
                apiCommand.Value.Execute();

                // return if this process is aborted.
                if (apiCommand.Value.Result.IsCancelled)
                {
                    break;
                }
            }

            this.BeginInvokeOnRespondThread(() =>
            {
                if (this.OnSetLocale != null)
                {
                    var args = new SetLocaleEventArgs(this);
                    args.State = param.GetState();
                    args.ErrData = param.GetErrorData();

                    args.Locale = param.Extra as string;

                    this.OnSetLocale(this, args);
                }
            });
        }

        /// <summary>
        /// Passed as the cancel callback; it cancels the commands queued in param.
        /// </summary>
        private void CancelAction(BackgroundThreadRequestParam param)
        {
            param.CancelCommands();
        }

        /// <summary>
        /// update current locale
        /// </summary>
        /// <param name="locale"></param>
        public void UpdateCurrentLocale(string locale)
        {
            // The setting is written and saved before CoreManager.UpdateLocale is called with the
            // same value.
            CoreManager.Instance.AppSettings.SelectedLocale = locale;
            CoreManager.Instance.AppSettings.Update();
            CoreManager.Instance.UpdateLocale(locale);

            D.LogD("Selected locale update: " + locale);
        }
        #endregion
    }
}
