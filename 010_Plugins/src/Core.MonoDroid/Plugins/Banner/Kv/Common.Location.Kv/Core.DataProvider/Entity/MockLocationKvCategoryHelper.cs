/*
 * Returns the list of mock key-value category names for the running app, chosen by product type
 * and plugin support.
 */
using System.Collections.Generic;
using VELSANIA.Core;
using Common.Helper;
using static VELSANIA.Core.ApplicationInfo;

namespace VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity
{
	public class MockLocationKvCategoryHelper
	{
		public MockLocationKvCategoryHelper()
		{

		}

		public List<string> GetAllCategories()
		{
			List<string> cat = new List<string>();

			// The base categories depend on the product type, and for one type also on the poultry
			// app check. A product type that matches no branch adds none.
			if (VELSANIA.Core.AppConstants.PRODUCT_TYPE == AppProductType.ZentevikLivestock)
			{
				if (VELSANIA.Core.CoreManager.Instance.IsBDPoultryApp())
				{
					cat.Add("BroilerProdCategory");
					cat.Add("BroilerReferenceCategory");
					cat.Add("AlarmUnitCategory");
					cat.Add("ManureDryingCategory");
				}
				else
				{
					cat.Add("BroilerProdCategory");
					cat.Add("BroilerReferenceCategory");
					cat.Add("LayerProdCategory");
					cat.Add("LayerReferenceCategory");
					cat.Add("ManureDryingCategory");
					cat.Add("AlarmUnitCategory");
					cat.Add("PigProdCategory");
					cat.Add("FarmWatch");
				}
			}

			else if (VELSANIA.Core.AppConstants.PRODUCT_TYPE == AppProductType.ZentevikAquaculture)
			{
				cat.Add("LayerProdCategory");
				cat.Add("LayerReferenceCategory");
				cat.Add("ManureDryingCategory");
				cat.Add("AlarmUnitCategory");
			}
				
			else if (VELSANIA.Core.AppConstants.PRODUCT_TYPE == AppProductType.GalvalixPigHusbandry)
			{
				cat.Add("Sow");
				cat.Add("FinishingPig");
				cat.Add("Alarm");
			}

			// check climate category is supported
			if (VELSANIA.Core.CoreManager.Instance.PluginHost.IsSupportedPlugin("Climate"))
			{
				// Climate is included only when the Climate plugin is supported.
				cat.Add("ClimateCategory");
			}

			// These two are added last for every product type, so the list is never empty.
			cat.Add("LocationCategory");
			cat.Add("CameraCategory");

			return cat;
		}
	}
}
