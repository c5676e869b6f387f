namespace VELSANIA.Core
{
    /// <summary>
    /// The company and product of this application.
    /// </summary>
    public static class AppConstants
    {
        public static readonly ApplicationInfo.AppCompanyType COMPANY = ApplicationInfo.AppCompanyType.MELVORIO;

        public static readonly ApplicationInfo.AppProductType PRODUCT_TYPE = ApplicationInfo.AppProductType.Poultry;
    }
}
