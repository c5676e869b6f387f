/*
 * Decides whether single or multiple alarm acknowledgement is allowed. It compares the server's
 * alarm plugin version with a minimum for each operation: 2.1 for single, 2.2 for multiple. Mock
 * machines allow every operation.
 */
using VELSANIA.Core;
using VELSANIA.Core.Plugins;
namespace VELSANIA.Plugins.Alarm.Core.FeatureVersionControl
{
	public class AlarmAcknowledgeFeature  : BaseAlarmFeatures
	{

		public enum AlarmAcknowledgeOperation
		{
			SingleAcknowledge = 0,
			MultiAcknowledge = 1,
		}

		public AlarmAcknowledgeFeature ()
		{
			// The base constructor runs first and creates the dictionary this fills.
			PopulateFeatureOperationSupportedVersion();
		}
		
		public override bool IsAllowedFeature (int featureOperation)
		{
			if (!CoreManager.Instance.Machine.IsMock) {
				string majorSupportedVersion;
				// The int is cast to the enum and its name is the key; a value with no member,
				// such as 5, gives "5", which is not found, so the result is false.
				if (FeatureOperationVersionList.TryGetValue (((AlarmAcknowledgeOperation)featureOperation).ToString (), out majorSupportedVersion) &&
				    CoreManager.Instance.VersionManager.IsSupportedMinServerPluginVersion (ServerPluginList.ALARM, majorSupportedVersion))
					return true;
			
				return false;
			} else {
				return true;
			}
		}
		
		private void PopulateFeatureOperationSupportedVersion ()
		{
			FeatureOperationVersionList.Add (AlarmAcknowledgeOperation.SingleAcknowledge.ToString(), "2.1");
			FeatureOperationVersionList.Add (AlarmAcknowledgeOperation.MultiAcknowledge.ToString(), "2.2");
		}
	}
}
