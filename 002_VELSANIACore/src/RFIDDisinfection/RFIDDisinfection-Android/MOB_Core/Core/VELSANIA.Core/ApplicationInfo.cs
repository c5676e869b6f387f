namespace VELSANIA.Core
{
    public class ApplicationInfo
    {
        public enum AppBuildType
        {
            Debug,
            Beta,
            Release,
            Production = Release
        }

        public enum AppCompanyType
        {
            MELVORIO,
            LANBEREX,
            BD,

            // Names the UI uses: Obvetra is this company (its logout asks first), the others are other makers' apps
            Obvetra = MELVORIO,
            /// <summary>
            /// Restarts numbering after BD. Obvetra = MELVORIO resets the counter, so without this
            /// LanvoTia and VELRARIX would take LANBEREX's and BD's values.
            /// </summary>
            LanvoTia = BD + 1,
            VELRARIX,
            COMPANY_A
        }

        public enum AppProductType
        {
            Poultry,
            Pig,
            Layer,
            Measure,
            Sohvi,
            MOBILE_DEVICE,
            MDP,
            AGRIMASTER,
            Unknown,
            Mms,

            // Product names of the mock key-value categories (MockLocationKvCategoryHelper)
            ZentevikLivestock = Poultry,
            ZentevikAquaculture = Layer,
            GalvalixPigHusbandry = Pig,

            // Products of other apps the UI tests for
            IDCenter = Mms + 1,
            BDLink,
            DEVICE_INSPECT
        }

        public enum ApplicationModeType
        {
            Normal,
            WpService,
            PROD = Normal,
            Online = Normal
        }
    }
}
