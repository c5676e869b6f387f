/*
 * Base for alarm feature checks: creates an empty map from operation name to minimum version
 * string. IsAllowedFeature throws here, so subclasses must override it.
 */
using System;

using System.Collections.Generic;

using VELSANIA.Core;

namespace VELSANIA.Plugins.Alarm.Core.FeatureVersionControl
{
	public class BaseAlarmFeatures : BaseFeatures
	{
		
		public BaseAlarmFeatures()
		{
			// Must exist before subclass constructors add entries to it.
			FeatureOperationVersionList = new Dictionary<string, string> ();
		}
		
		public override bool IsAllowedFeature (int featureOperation)
		{
			throw new NotSupportedException ();
		}
		
	}
}
