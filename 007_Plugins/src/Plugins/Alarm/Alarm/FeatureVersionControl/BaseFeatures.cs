using System.Collections.Generic;

namespace VELSANIA.Core
{
	/// <summary>
	/// A plugin's features, each with the lowest server plugin version that offers it.
	/// </summary>
	public abstract class BaseFeatures
	{
		protected Dictionary<string, string> FeatureOperationVersionList { get; set; }

		public abstract bool IsAllowedFeature (int featureOperation);
	}
}
