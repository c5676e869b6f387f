/*
 * Turns a ChangesStatus value into its localized label for change-log screens. The conversion
 * holds no state, and AllPluginInfos is a plain settable dictionary.
 */
using System.Collections.Generic;

using Common.Plugins;
using Common.Util;

using VELSANIA.Core;
using VELSANIA.Core.Main.ChangeLog;

namespace VELSANIA.UI.Main.ChangeLog.Helper
{
	public class ChangeLogUIHelper
	{
		public Dictionary<string, object> AllPluginInfos
		{
			get;
			set;
		}



		/// <summary>
		/// Each of the six named statuses maps to its own string resource. For example, Failed
		/// returns ChangeLogStatus_Failed.
		/// </summary>
		public string GetChangesStatusString(ChangesStatus status)
		{
			var result = string.Empty;

			switch (status)
			{
				case ChangesStatus.Unknown:
					result = VELSANIA.Core.Resources.Strings.Strings.ChangeLogStatus_Unknown;
					break;
				case ChangesStatus.Pending:
					result = VELSANIA.Core.Resources.Strings.Strings.ChangeLogStatus_Pending;
					break;
				case ChangesStatus.Success:
					result = VELSANIA.Core.Resources.Strings.Strings.ChangeLogStatus_Success;
					break;
				case ChangesStatus.Failed:
					result = VELSANIA.Core.Resources.Strings.Strings.ChangeLogStatus_Failed;
					break;
				case ChangesStatus.Executing:
					result = VELSANIA.Core.Resources.Strings.Strings.ChangeLogStatus_Executing;
					break;
				case ChangesStatus.Cancelled:
					result = VELSANIA.Core.Resources.Strings.Strings.ChangeLogStatus_Cancelled;
					break;
				// Any value outside the named cases, such as a cast integer, shows the Unknown
				// label instead of an empty string.
				default:
					result = VELSANIA.Core.Resources.Strings.Strings.ChangeLogStatus_Unknown;
					break;
			}

			return result;
		}
	}
}
