using System;
using System.Collections.Generic;
using VELSANIA.Core.Main.Profile.Model;
using Common.System;
using VELSANIA.Core.Main;

namespace VELSANIA.Core.Main.Profile.Database
{
    public class ServerProfileDatabase
    {
        public static void InitializeDatabase()
        {
            CoreManager.Instance.AppDb.DbAccess.InitializeOrUpgrade<ServerProfileTable>();

            int count = CoreManager.Instance.AppDb.DbAccess.GetItemsCount<ServerProfileTable>();
            if (count == 0 && AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.Pig)
            {
                CoreManager.Instance.AppDb.DbAccess.SaveItems(GetDefaultServerProfiles(), true);
            }
        }

        public static IEnumerable<ServerProfileTable> GetDefaultServerProfiles()
        {
            List<ServerProfileTable> profiles = new List<ServerProfileTable>();
            profiles.Add(new ServerProfileTable { DisplayName = "English Demo", Uri = "demo", SaveAuth = true, Username = "demo", Password = DataCipher.EncryptText(string.Empty) });
            profiles.Add(new ServerProfileTable { DisplayName = "Deutsche Demo", Uri = "demo", SaveAuth = true, Username = "demo_de", Password = DataCipher.EncryptText(string.Empty) });
            profiles.Add(new ServerProfileTable { DisplayName = "Spanish Demo", Uri = "demo", SaveAuth = true, Username = "demo_es", Password = DataCipher.EncryptText(string.Empty) });
            profiles.Add(new ServerProfileTable { DisplayName = "Danish Demo", Uri = "demo", SaveAuth = true, Username = "demo_da", Password = DataCipher.EncryptText(string.Empty) });
            profiles.Add(new ServerProfileTable { DisplayName = "French Demo", Uri = "demo", SaveAuth = true, Username = "demo_fr", Password = DataCipher.EncryptText(string.Empty) });
            profiles.Add(new ServerProfileTable { DisplayName = "Croatian Demo", Uri = "demo", SaveAuth = true, Username = "demo_hr", Password = DataCipher.EncryptText(string.Empty) });
            profiles.Add(new ServerProfileTable { DisplayName = "Hungarian Demo", Uri = "demo", SaveAuth = true, Username = "demo_hu", Password = DataCipher.EncryptText(string.Empty) });
            profiles.Add(new ServerProfileTable { DisplayName = "Italian Demo", Uri = "demo", SaveAuth = true, Username = "demo_it", Password = DataCipher.EncryptText(string.Empty) });
            profiles.Add(new ServerProfileTable { DisplayName = "Dutch Demo", Uri = "demo", SaveAuth = true, Username = "demo_nl", Password = DataCipher.EncryptText(string.Empty) });
            profiles.Add(new ServerProfileTable { DisplayName = "Bulgarian Demo", Uri = "demo", SaveAuth = true, Username = "demo_bg", Password = DataCipher.EncryptText(string.Empty) });
            profiles.Add(new ServerProfileTable { DisplayName = "Russian Demo", Uri = "demo", SaveAuth = true, Username = "demo_ru", Password = DataCipher.EncryptText(string.Empty) });
            profiles.Add(new ServerProfileTable { DisplayName = "Korean Demo", Uri = "demo", SaveAuth = true, Username = "demo_ko", Password = DataCipher.EncryptText(string.Empty) });
            profiles.Add(new ServerProfileTable { DisplayName = "Japanese Demo", Uri = "demo", SaveAuth = true, Username = "demo_ja", Password = DataCipher.EncryptText(string.Empty) });
            return profiles;
        }

        public static IEnumerable<ServerProfileTable> GetDebugServerProfiles()
        {
            List<ServerProfileTable> profiles = new List<ServerProfileTable>();

            if (AppConstants.COMPANY == ApplicationInfo.AppCompanyType.BD)
            {
                profiles = GetBDServerProfile();
            }
            else
            {
                profiles = GetMelvorioServerProfile();
            }

            return profiles;
        }

        static List<ServerProfileTable> GetBDServerProfile()
        {
            List<ServerProfileTable> profiles = new List<ServerProfileTable>();

            profiles.AddRange(GetDefaultServerProfiles());

            profiles.Add(new ServerProfileTable { DisplayName = "After this, DEBUG ONLY", Uri = string.Empty, SaveAuth = true, Username = string.Empty, Password = DataCipher.EncryptText(string.Empty) });
            profiles.Add(new ServerProfileTable { DisplayName = "Connection Server", Uri = "https://wa2-lab.connect.example", SaveAuth = true, Username = "admin", Password = DataCipher.EncryptText("PASSWORD_PLACEHOLDER") });
            profiles.Add(new ServerProfileTable { DisplayName = "Farmlink Malaysia", Uri = "https://wa2-myrlab.connect.example", SaveAuth = true, Username = string.Empty, Password = DataCipher.EncryptText(string.Empty) });
            profiles.Add(new ServerProfileTable { DisplayName = "invalid url", Uri = "1234.5678.1111.2222:123456", SaveAuth = true, Username = string.Empty, Password = DataCipher.EncryptText(string.Empty) });
            profiles.Add(new ServerProfileTable { DisplayName = "bds-008", Uri = "10.60.6.58:49378", SaveAuth = true, Username = "wa", Password = DataCipher.EncryptText("PASSWORD_PLACEHOLDER") });
            profiles.Add(new ServerProfileTable { DisplayName = "App Submission", Uri = "http://10.60.6.91:49378", SaveAuth = true, Username = "wa", Password = DataCipher.EncryptText("PASSWORD_PLACEHOLDER") });
            profiles.Add(new ServerProfileTable { DisplayName = "Running Machine", Uri = "http://10.60.6.58:49378", SaveAuth = true, Username = "wa", Password = DataCipher.EncryptText("PASSWORD_PLACEHOLDER") });
            profiles.Add(new ServerProfileTable { DisplayName = "App Submission (BDS-009 farmlink)", Uri = "https://branch328v2.farm.example/", SaveAuth = true, Username = "wa", Password = DataCipher.EncryptText("PASSWORD_PLACEHOLDER") });
            profiles.Add(new ServerProfileTable { DisplayName = "Running Machine (farmlink)", Uri = "https://node009.farm.example/", SaveAuth = true, Username = "wa", Password = DataCipher.EncryptText("PASSWORD_PLACEHOLDER") });
            return profiles;
        }

        static List<ServerProfileTable> GetMelvorioServerProfile()
        {
            List<ServerProfileTable> profiles = new List<ServerProfileTable>();

            profiles.Add(new ServerProfileTable { DisplayName = "Demo", Uri = "demo", SaveAuth = true, Username = "demo", Password = DataCipher.EncryptText(string.Empty) });
            profiles.Add(new ServerProfileTable { DisplayName = "vendor", Uri = "https://www.vendor.example/poultrydemo", SaveAuth = true, Username = "admin", Password = DataCipher.EncryptText(string.Empty) });
            profiles.Add(new ServerProfileTable { DisplayName = "farm-a", Uri = "farm-a.example:8080", SaveAuth = true, Username = "admin", Password = DataCipher.EncryptText(string.Empty) });
            profiles.Add(new ServerProfileTable { DisplayName = "farm-b", Uri = "farm-b.example:8080/", SaveAuth = true, Username = "admin", Password = DataCipher.EncryptText(string.Empty) });
            profiles.Add(new ServerProfileTable { DisplayName = "farm-c", Uri = "farm-c.example:8080", SaveAuth = true, Username = "guest", Password = DataCipher.EncryptText(string.Empty) });
            profiles.Add(new ServerProfileTable { DisplayName = "farm-d", Uri = "farm-d.example:8080", SaveAuth = true, Username = "guest", Password = DataCipher.EncryptText(string.Empty) });
            return profiles;
        }

        public static void ClearAll()
        {
            CoreManager.Instance.AppDb.DbAccess.ClearTable<ServerProfileTable>();
        }
    }
}
