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
            GalvalixPigHusbandry = Pig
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
