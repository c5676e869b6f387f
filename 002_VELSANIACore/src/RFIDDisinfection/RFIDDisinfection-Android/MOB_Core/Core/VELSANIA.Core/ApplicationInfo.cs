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
            MDP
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
