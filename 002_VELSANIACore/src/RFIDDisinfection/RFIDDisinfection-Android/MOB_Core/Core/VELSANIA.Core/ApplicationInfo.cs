namespace VELSANIA.Core
{
    public class ApplicationInfo
    {
        public enum AppBuildType
        {
            Debug,
            Beta,
            Release
        }

        public enum AppCompanyType
        {
            MELVORIO,
            LANBEREX,
        }

        public enum AppProductType
        {
            Poultry,
            Pig,
            Layer
        }

        public enum ApplicationModeType
        {
            Normal,
            WpService
        }
    }
}
