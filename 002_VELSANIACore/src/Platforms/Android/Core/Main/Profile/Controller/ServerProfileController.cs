using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VELSANIA.Core.Database;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Core.Main.Profile.Database;
using VELSANIA.Core.Main;
using VELSANIA.Core.Main.Profile.Model;
using Common.System;

namespace VELSANIA.Core.Main.Profile.Controller
{
    public class ServerProfileController
    {
        public const int MAX_PROFILE_COUNT = 99;

        public ServerProfileTable GetSelectedProfile()
        {
            List<ServerProfileTable> profiles = GetData();
            ApplicationSetting settings = CoreManager.Instance.AppSettings;
            return profiles.FirstOrDefault(p => p.Id == settings.SelectedServerProfileId);
        }

        public int GetSelectedProfileIndex()
        {
            List<ServerProfileTable> profiles = GetData();
            ApplicationSetting settings = CoreManager.Instance.AppSettings;
            ServerProfileTable selectedProfile = profiles.FirstOrDefault(p => p.Id == settings.SelectedServerProfileId);
            if (selectedProfile != null)
            {
                return profiles.IndexOf(selectedProfile);
            }

            return -1;
        }

        public bool IsMaxProfileReached()
        {
            IEnumerable<ServerProfileTable> defaultProfiles = ServerProfileDatabase.GetDefaultServerProfiles();
            List<ServerProfileTable> profiles = GetData();
            int nonDefaultProfileCount = 0;
            foreach(ServerProfileTable profile in profiles)
            {
                if (!ContainsProfile(defaultProfiles, profile))
                {
                    nonDefaultProfileCount++;
                }
            }
            return nonDefaultProfileCount >= MAX_PROFILE_COUNT;
        }

        private bool ContainsProfile(IEnumerable<ServerProfileTable> profiles, ServerProfileTable profile)
        {
            foreach(ServerProfileTable existingProfile in profiles)
            {
                if (profile.DisplayName == existingProfile.DisplayName && 
                    profile.Uri == existingProfile.Uri &&
                    profile.Username == existingProfile.Username &&
                    DataCipher.EncryptText(profile.Password) == existingProfile.Password && 
                    profile.SaveAuth == existingProfile.SaveAuth)
                {
                    return true;
                }
            }

            return false;
        } 

        public List<ServerProfileTable> GetData()
        {
            List<ServerProfileTable> profiles = CoreManager.Instance.AppDb.DbAccess.GetAllItems<ServerProfileTable>();
            foreach (ServerProfileTable profile in profiles)
            {
                profile.Password = DataCipher.DecryptText(profile.Password);
            }
            return profiles;
        }

        public void SetSelectedProfile(ServerProfileTable profile)
        {
            ApplicationSetting settings = CoreManager.Instance.AppSettings;

            settings.SelectedServerProfileId = profile.Id.Value;

            List<ServerProfileTable> profiles = GetData();
            ServerProfileTable selectedProfile = profiles.FirstOrDefault(p => p.Id == settings.SelectedServerProfileId);

            if (GetSelectedProfileIndex() >= 0)
            {
                if (!settings.SavedServerUri.Equals(selectedProfile.Uri) || !settings.SavedUser.Equals(selectedProfile.Username))
                {
                    settings.NeedPromptToc = true;
                }
                else
                {
                    settings.NeedPromptToc = false;
                }
                settings.SavedServerUri = selectedProfile.Uri;
                settings.SavedUser = selectedProfile.Username ?? string.Empty;
                settings.SavedPassword = selectedProfile.Password ?? string.Empty;
            }

            settings.Update();
        }

        public int Add(ServerProfileTable profileToAdd)
        {
            List<ServerProfileTable> profiles = GetData();
            if (profiles.FirstOrDefault(p => p.Id == profileToAdd.Id) != null)
            {
                return -1;
            }

            profileToAdd.Username = profileToAdd.Username ?? string.Empty;
            profileToAdd.Password = profileToAdd.Password ?? string.Empty;

            ServerProfileTable entity = new ServerProfileTable();
            entity.DisplayName = profileToAdd.DisplayName;
            entity.Uri = profileToAdd.Uri;
            entity.Username = profileToAdd.Username;
            entity.Password = DataCipher.EncryptText(profileToAdd.Password);
            entity.SaveAuth = profileToAdd.SaveAuth;

            CoreManager.Instance.AppDb.DbAccess.Insert(entity);
            profileToAdd.Id = entity.Id;

            return profileToAdd.Id.Value;
        }

        public void Delete(ServerProfileTable profile)
        {
            List<ServerProfileTable> profiles = GetData();
            ServerProfileTable profileToDelete = profiles.FirstOrDefault(p => p.Id == profile.Id);
            if (profileToDelete == null)
            {
                return;
            }

            CoreManager.Instance.AppDb.DbAccess.Delete(profileToDelete);

            DeletePluginServerSetting(profile.Id);

            // Remove server data DB
            var dbPath = SQLiteDbAccess.GetDatabaseFilePath(DbFile.Instance((int)DbFileType.Server).GetServerDbFileName(profileToDelete.Id.ToString()));
            if (FileHelper.FileExists(dbPath))
            {
                FileHelper.Delete(dbPath);
            }
        }

        public void Edit(int id,ServerProfileTable newProfile)
        {
            List<ServerProfileTable> profiles = GetData();
            ServerProfileTable existingProfile = profiles.FirstOrDefault(p => p.Id == id);
            if (existingProfile == null)
            {
                return;
            }

            existingProfile.DisplayName = newProfile.DisplayName ?? existingProfile.DisplayName;
            existingProfile.Uri = newProfile.Uri ?? existingProfile.Uri;
            existingProfile.Username = newProfile.Username ?? existingProfile.Username;
            existingProfile.Password = newProfile.Password == null ? DataCipher.EncryptText(existingProfile.Password) : DataCipher.EncryptText(newProfile.Password);
            existingProfile.SaveAuth = newProfile.SaveAuth;

            CoreManager.Instance.AppDb.DbAccess.Update(existingProfile);
        }

        private void DeletePluginServerSetting(int? profileId)
        {
            string pluginsNameSpace = CoreManager.Instance.GetPluginsNameSpace();
           
            // Create instances of plugin's server setting and let them delete its server setting.
            Assembly[] assembliesInNamespace = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly item in assembliesInNamespace)
            {
                Type[] types = item.GetTypes().Where(t=> 
                    t.Namespace != null && 
                    t.Namespace.Length >= pluginsNameSpace.Length && 
                    string.Equals(t.Namespace.Substring(0, pluginsNameSpace.Length), pluginsNameSpace, StringComparison.OrdinalIgnoreCase) && 
                    t.GetInterface("IPluginServerSetting", true) != null).ToArray();

                foreach (Type type in types)
                {
                    IPluginServerSetting pluginSettingObj = (IPluginServerSetting)Activator.CreateInstance(
                        type, new object[] { CoreManager.Instance.AppDb.DbAccess });

                    pluginSettingObj.DeleteInvalidServerSetting(profileId ?? 0);
                }
            }
        }
    }
}
