/*
 * Lists the row kinds in the survey summary right menu, with the toggle row also available under a
 * second name.
 */
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Content;

using VELSANIA.Core;
using VELSANIA.Plugins.Survey.UI;

using static Android.Views.View;
using VELSANIA.Plugins.Survey.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.UI;
using static Android.Bluetooth.BluetoothClass;

namespace VELSANIA.Plugins.Survey.UI
{
	public enum SurveySummaryRightMenuViewType
	{
		Header,
		MenuRow,
		MenuToggleRow,
		/// <summary>
		/// ToggleItem equals MenuToggleRow, which is 2, so a switch cannot use both as separate
		/// case labels.
		/// </summary>
		ToggleItem = MenuToggleRow
	}
}
